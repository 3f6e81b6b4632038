/*
 * Declares the managed interop types that let .NET code drive a COM measurement-data component: a
 * creatable coclass, two structs that mirror a native handle layout, two enums and a status-bar
 * progress interface. Every method and accessor here is extern with InternalCall, so no managed
 * body runs. The runtime marshals the arguments (strings as BSTR, interfaces as COM pointers) and
 * forwards each call to the native object. One COM object carries the bookmark collections, the
 * measurement open, save, export and close calls, a component lifecycle and command dispatch, so
 * all these calls share that object's state. GUIDs, signatures and layouts must match the native
 * type library, or calls go to the wrong place or data is garbled at run time.
 */
namespace torneTec.MeasureDataManagementInternalLib {
  using System;
  using System.Runtime.InteropServices;
  
  
  /// <summary>
  /// With ComImport and this GUID, "new MeasureDataManagementClass()" asks COM to create the object
  /// by CLSID, which FCanCreate permits. ClassInterfaceType.None exposes no class interface, so
  /// clients work through the listed interfaces. ComSourceInterfaces names the event interface in a
  /// list ended by two null characters. DefaultMember makes Item the default member for late-bound
  /// callers.
  /// </summary>
  [System.Runtime.InteropServices.ComImportAttribute()]
  [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
  [System.Runtime.InteropServices.GuidAttribute("7C55864A-FF01-4DCE-B36C-2B404804DBFB")]
  [System.Reflection.DefaultMemberAttribute("Item")]
  [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ComSourceInterfacesAttribute("torneTec.MeasureDataManagementInternalLib._MeasureDataManagementEvents\0\0")]
  public class MeasureDataManagementClass :
    _MeasureDataManagement,
    MeasureDataManagement,
    _MeasureDataManagementEvents_Event,
    torneTec.DSMDMInterfacesLib.IMDMeasurementBookmarks,
    IMDMeasureDataPoolAccess,
    torneTec.CmnDSMDMInterfacesLib.IDSMeasurementBookmarks,
    IMDComponentComBridge {
    
    /// <summary>
    /// Fetches one bookmark by position from the native collection; the bounds and the error
    /// behaviour are decided by the native object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern torneTec.DSMDMInterfacesLib.IMDMeasurementBookmark Item([In] int Index);
    
    /// <summary>
    /// Reports the native collection size; it is read on every access, so it can change between
    /// calls if bookmarks are added or removed.
    /// </summary>
    public virtual extern int Count {
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      get;
    }
    
    /// <summary>
    /// The custom marshaler wraps the native IEnumVARIANT as an IEnumerator, which is what makes
    /// foreach work over the bookmarks. FRestricted hides this member from type-library browsers
    /// and scripting clients.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public virtual extern System.Collections.IEnumerator GetEnumerator();
    
    /// <summary>
    /// Passes the bookmark to the native collection as a COM interface pointer, not as a copy of
    /// its values.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void Add([In] [MarshalAs(UnmanagedType.Interface)] torneTec.DSMDMInterfacesLib.IMDMeasurementBookmark pNewVal);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void Remove([In] int Index);
    
    /// <summary>
    /// An OLE_COLOR is a 32-bit value that keeps ordinary RGB colours in the form 0x00BBGGRR, so
    /// pure red is 0x000000FF. The uint type keeps the high byte without a sign.
    /// </summary>
    [ComAliasName("stdole.OLE_COLOR")]
    public virtual extern uint Color {
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [return: ComAliasName("stdole.OLE_COLOR")]
      get;
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [param: In]
      [param: ComAliasName("stdole.OLE_COLOR")]
      set;
    }
    
    /// <summary>
    /// ForceLoad is marshaled as a plain int, not a bool, so the native side gets the exact integer
    /// that is passed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern torneTec.DSMDMInterfacesLib.IMDMeasurement GetMeasurement([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] int ForceLoad);
    
    /// <summary>
    /// IDSMeasurementBookmarks has an Item, Count, GetEnumerator and Remove with the same
    /// parameters as IMDMeasurementBookmarks. These four are therefore implemented explicitly, and
    /// callers must cast to IDSMeasurementBookmarks to reach them.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    extern torneTec.CmnDSMDMInterfacesLib.IDSMeasurementBookmark torneTec.CmnDSMDMInterfacesLib.IDSMeasurementBookmarks.Item([In] int Index);
    
    extern int torneTec.CmnDSMDMInterfacesLib.IDSMeasurementBookmarks.Count {
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      get;
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    extern System.Collections.IEnumerator torneTec.CmnDSMDMInterfacesLib.IDSMeasurementBookmarks.GetEnumerator();
    
    /// <summary>
    /// This Add can stay public as an overload because its parameter type differs from the other
    /// Add.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void Add([In] [MarshalAs(UnmanagedType.Interface)] torneTec.CmnDSMDMInterfacesLib.IDSMeasurementBookmark pNewVal);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    extern void torneTec.CmnDSMDMInterfacesLib.IDSMeasurementBookmarks.Remove([In] int Index);
    
    /// <summary>
    /// SetSite through Disconnect form the IMDComponentComBridge part. SetSite hands the host's
    /// site interface to the component, and the later calls act on that component.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void SetSite([In] [MarshalAs(UnmanagedType.Interface)] IMDComponentComBridgeSite pSite);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void Connect();
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void ConnectToOtherComponents();
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern int InsertGUIElements();
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void StartupCompleted();
    
    /// <summary>
    /// In COM interop an unannotated bool is marshaled as VARIANT_BOOL by default, where true is -1
    /// and false is 0; the same holds for the bool out-parameters below.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern bool ShutDownRequest();
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void RemoveComponentConnections();
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void RemoveGUIElements();
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void Disconnect();
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void ExecuteCommand([In] int lCommandId);
    
    /// <summary>
    /// Both flags come back through out-parameters, so one native call reports whether the command
    /// is enabled and whether it is checked.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void GetCommandState([In] int lCommandId, out bool pbIsEnabled, out bool pbIsChecked);
    
    /// <summary>
    /// The type name arrives as a BSTR that the marshaler turns into a managed string and then
    /// frees.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void GetBookmarkTypeState([In] torneTec.CmnDSMDMInterfacesLib.DSTBookmarkType lBookmarkType, [MarshalAs(UnmanagedType.BStr)] out string bstrTypeName, out bool pbIsRecordingActive, out bool pbIsVisualizationActive);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void SetBookmarkTypeState([In] torneTec.CmnDSMDMInterfacesLib.DSTBookmarkType lBookmarkType, [In] bool bIsRecordingActive, [In] bool bIsVisualizationActive);
    
    /// <summary>
    /// The cursor position crosses the COM boundary as a 64-bit double, with no conversion.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void OnNewTimeCursorPosition([In] double dNewPosition);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void OpenMeasurement([In] [MarshalAs(UnmanagedType.BStr)] string bstrFilePath);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void ExportMeasurement([In] [MarshalAs(UnmanagedType.BStr)] string bstrName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrExportFilePath);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern bool ExperimentContainsMeasurement([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void AddToExperiment([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void SaveMeasurement([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);
    
    /// <summary>
    /// bAsk is forwarded unchanged; whether a prompt appears depends only on the native
    /// implementation.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void CloseMeasurement([In] [MarshalAs(UnmanagedType.BStr)] string bstrName, [In] bool bAsk);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void CloseAllMeasurements([In] bool bAsk);
    
    /// <summary>
    /// Returns a raw IUnknown as object, so the caller must cast it to the interface it needs. The
    /// cast performs a QueryInterface and throws InvalidCastException if the native object lacks
    /// that interface.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    public virtual extern object GetMeasurementByIndex([In] int lIndex);
    
    /// <summary>
    /// This overload differs from GetMeasurement(string, int) only in its parameter count, and it
    /// returns an untyped IUnknown instead of IMDMeasurement.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    public virtual extern object GetMeasurement([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void RemoveVariable([In] [MarshalAs(UnmanagedType.BStr)] string bstrFileName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrPlatformName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrVariablePath);
    
    /// <summary>
    /// The native side allocates the returned BSTR; the marshaler copies it into a managed string
    /// and releases it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string CreateTempFileName([In] [MarshalAs(UnmanagedType.BStr)] string bstrPrefix, [In] [MarshalAs(UnmanagedType.BStr)] string bstrExtension);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void AddSaveDisplayedDataFile([In] [MarshalAs(UnmanagedType.BStr)] string bstrStreamFile, [In] [MarshalAs(UnmanagedType.Interface)] torneTec.Common.MeasurementConfiguration.IRecorderStorageInformation piStorageInfo);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern torneTec.DSMDMInterfacesLib.IMDMeasurementBookmarks GetCurrentMeasurementBookmarks();
    
    /// <summary>
    /// The variable is passed as a bare IUnknown, so any COM object can be given here; what it must
    /// support is decided natively.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void VariableNameChanged([In] [MarshalAs(UnmanagedType.IUnknown)] object piVariable, [In] [MarshalAs(UnmanagedType.BStr)] string bstrOldName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrNewName);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void UpdateBookmark([MarshalAs(UnmanagedType.Interface)] torneTec.DSMDMInterfacesLib.IMDMeasurementBookmark piBookmark);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void SelectBookmark([In] int lMeasurementIndex, [In] int lBookmarkIndex);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void OnBookmarkAdded([In] [MarshalAs(UnmanagedType.Interface)] torneTec.DSMDMInterfacesLib.IMDMeasurementBookmark piBookmark, [In] int lIndex);
    
    /// <summary>
    /// An int[] on a COM method is marshaled as a SAFEARRAY of 32-bit integers by default.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    public virtual extern void ConfigureBookmarks([In] int lMeasurementIndex, [In] int lBookmarkIndex, [In] int[] saActiveMeasurements);
  }
  
  /// <summary>
  /// Sequential layout with 4-byte packing puts fContext at offset 0 and the 4-byte union u at
  /// offset 4, for 8 bytes in total. These offsets must match the native struct.
  /// </summary>
  [StructLayoutAttribute(LayoutKind.Sequential, Pack=4)]
  public struct _RemotableHandle {
    public int fContext;
    /// <summary>
    /// A union whose members overlap, so only one reading of these four bytes is meaningful at a
    /// time.
    /// </summary>
    public __MIDL_IWinTypes_0009 u;
  }
  
  /// <summary>
  /// Explicit layout with both fields at offset 0 makes this a C-style union of Size 4. Writing
  /// hInproc also changes hRemote, because they are the same four bytes.
  /// </summary>
  [StructLayoutAttribute(LayoutKind.Explicit, Pack=4, Size=4)]
  public struct __MIDL_IWinTypes_0009 {
    [FieldOffsetAttribute(0)]
    public int hInproc;
    [FieldOffsetAttribute(0)]
    public int hRemote;
  }
  
  /// <summary>
  /// Enum values cross the COM boundary as plain integers, so 0, 1 and 2 must stay equal to the
  /// native constants.
  /// </summary>
  public enum MdfVariableNameStorageEnum {
    
    vnsVariableOnly = 0,
    
    vnsBlockgroupAndVariable = 1,
    
    vnsFullPath = 2,
  }
  
  /// <summary>
  /// Holds the same three values as MdfVariableNameStorageEnum, so casting between the two through
  /// int keeps each numeric value.
  /// </summary>
  public enum __MIDL___MIDL_itf_MeasureDataManagement_0001_0070_0001 {
    
    vnsVariableOnly = 0,
    
    vnsBlockgroupAndVariable = 1,
    
    vnsFullPath = 2,
  }
  
  /// <summary>
  /// An IUnknown-based interface has no IDispatch, so it is reached only through its vtable. Member
  /// declaration order sets the slot order, and reordering these methods would make calls reach the
  /// wrong native method.
  /// </summary>
  [System.Runtime.InteropServices.ComImportAttribute()]
  [System.Runtime.InteropServices.GuidAttribute("387DAA6C-3492-4512-B469-CA8E79360DFA")]
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMDStatusBarProgressPaneBridge : IMDStatusBarPaneBridge {
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void SetText([In] [MarshalAs(UnmanagedType.BStr)] string bstrText);
    
    /// <summary>
    /// The colour is passed as a signed int, unlike the uint OLE_COLOR Color property above, so
    /// values with the high bit set show up here as negative numbers.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void SetTextColor(int color);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void SetBackgroundColor(int color);
    
    /// <summary>
    /// SetMaximum and SetValue pass plain integers to the native progress pane; any range checks or
    /// clamping happen there.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void SetMaximum([In] int lMaximum);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void SetValue([In] int lValue);
  }
}
