namespace torneTec.MeasureDataManagementInternalLib {
    using torneTec.MEASUREDATAMANAGEMENTSVRLib;
    
    
    /// <summary>
    ///The DSMeasurementMC3Class coclass exposes the DSMeasurementMC3 interface.
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("339E257D-E8E1-4BC2-8D11-8551D4E70484")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DSMeasurementMC3Class : IMDMeasurementMC3, DSMeasurementMC3 {
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        virtual public extern void get_PreTrigger(ref double Value);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        virtual public extern void put_PreTrigger(double Value);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        virtual public extern void get_PostTrigger(ref double Value);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        virtual public extern void put_PostTrigger(double Value);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        virtual public extern void StartMeasuring();
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        virtual public extern void StopMeasuring();
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        virtual public extern void StartRecording([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string StreamFilePath, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Options, [System.Runtime.InteropServices.InAttribute()] int MCFormatID = 9476);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        virtual public extern void StopRecording();
    }
    
    
    /// <summary>
    ///The IDSMeasurementTriggerOptionsUserDataObject interface provides read and write access to the trigger dead time.
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("1B086DB8-3664-4461-94A1-2CAB5729BCD0")]
    public interface IDSMeasurementTriggerOptionsUserDataObject {
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        double DeadTime {
            // The getter and setter share one DispId. Late-bound callers reach this dual interface
            // through IDispatch, which tells a property read from a property write by the call
            // kind, not by the id. Changing the id on only one accessor would break that path for
            // the other. The InternalCall attribute means the runtime supplies the body and
            // forwards the call to the wrapped COM object, so there is no managed code to step
            // into or alter here. In a ComImport interface, early-bound calls map members and
            // accessors to vtable slots in declaration order. Keep the getter before the setter,
            // and keep DeadTime where it is among any members, or calls will land on the wrong
            // slot.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
            get;
            // The setter repeats the shared DispId so that IDispatch property writes resolve to
            // the same member as reads. The In attribute on the value marks it as passed only from
            // caller to server, and as a double it is copied by value with nothing written back.
            // The server alone decides whether a value such as zero or a negative number is
            // accepted. Any rejection comes back as a failed HRESULT, which the interop layer
            // raises as an exception in the caller rather than returning it. The attribute order
            // here differs from the getter's, but attribute order on an accessor has no effect on
            // marshalling or slot layout.
            [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
    
    /// <summary>
    ///The IMDMeasurementMC3 interface exposes the trigger, measuring and recording methods of a measurement system.
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("7BF5CFFD-EE15-4458-AC22-1FAAACA4C567")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMDMeasurementMC3 {
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void get_PreTrigger(ref double Value);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void put_PreTrigger(double Value);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void get_PostTrigger(ref double Value);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void put_PostTrigger(double Value);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartMeasuring();
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StopMeasuring();
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartRecording([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string StreamFilePath, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Options, [System.Runtime.InteropServices.InAttribute()] int MCFormatID = 9476);
        
        /// <summary>Generates a method call to the wrapped object.</summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StopRecording();
    }
}
