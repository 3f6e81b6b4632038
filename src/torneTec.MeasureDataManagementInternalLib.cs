/*
 * Bridges change notifications from a COM measurement source into .NET delegates, and declares the
 * COM interfaces involved. Adding a handler on the provider finds the source's connection point on
 * first use. It then creates one sink helper for that subscription and registers it with Advise,
 * keeping the returned cookie on the helper. The COM source calls the helper's methods, which pass
 * the measurement index on to the stored delegate. Removing a handler finds the matching helper
 * and calls Unadvise with its cookie; once the last helper is gone the connection point is
 * released, so the next add starts over from Init.
 */
namespace torneTec.MeasureDataManagementInternalLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;
  /// <summary>
  /// Receives callbacks from the COM source. Each instance serves one subscription, so only one of
  /// its two delegates is set and calls for the other event do nothing.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  public sealed class IMDMeasurementChangedEvents_SinkHelper : IMDMeasurementChangedEvents {
    
    public IMDMeasurementChangedEvents_OnRangeChangedEventHandler m_OnRangeChangedDelegate;
    
    public IMDMeasurementChangedEvents_OnPropertyChangedEventHandler m_OnPropertyChangedDelegate;
    
    /// <summary>
    /// Cookie returned by Advise for this sink; the remove accessors pass it to Unadvise to
    /// disconnect exactly this helper.
    /// </summary>
    public int m_dwCookie;
    
    public void OnRangeChanged(int measurementIndex) {
      if ((this.m_OnRangeChangedDelegate != null)) {
        this.m_OnRangeChangedDelegate(measurementIndex);
        return;
      }
    }
    
    public void OnPropertyChanged(int measurementIndex) {
      if ((this.m_OnPropertyChangedDelegate != null)) {
        this.m_OnPropertyChangedDelegate(measurementIndex);
        return;
      }
    }
    
    internal IMDMeasurementChangedEvents_SinkHelper() {
      this.m_dwCookie = 0;
      this.m_OnRangeChangedDelegate = null;
      this.m_OnPropertyChangedDelegate = null;
    }
  }
  internal sealed partial class IMDMeasurementChangedEvents_EventProvider : IMDMeasurementChangedEvents_Event, System.IDisposable {
    
    /// <summary>
    /// Held weakly so the provider does not keep the COM container alive; Init reads it through
    /// Target each time the connection point must be found again.
    /// </summary>
    private System.WeakReference m_wkConnectionPointContainer;
    
    /// <summary>
    /// Shared by both events. It is null before the first add and again after the last helper is
    /// removed.
    /// </summary>
    private System.Collections.ArrayList m_aEventSinkHelpers;
    
    /// <summary>
    /// Null means not connected; both add accessors check this to decide whether Init must run
    /// first.
    /// </summary>
    private IConnectionPoint m_ConnectionPoint;
    
    /// <summary>
    /// Asks the container for the connection point matching the events interface's GUID, then
    /// starts an empty helper list.
    /// </summary>
    private void Init() {
      System.Guid tmpGuid = typeof(IMDMeasurementChangedEvents).GUID;
      ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpGuid, out this.m_ConnectionPoint);
      this.m_aEventSinkHelpers = new System.Collections.ArrayList();
    }
    
    public event IMDMeasurementChangedEvents_OnRangeChangedEventHandler OnRangeChanged
    {
      add
      {
        // Every accessor of both events locks the provider itself, so Init, Advise and list
        // changes from different threads do not interleave.
        lock (this) {
          if ((this.m_ConnectionPoint == null)) {
            this.Init();
          }
          IMDMeasurementChangedEvents_SinkHelper tmpSinkHelper = new IMDMeasurementChangedEvents_SinkHelper();
          int tmpCookie = new int();
          // Advise runs before the delegate is stored and before the helper is added to the list,
          // so if Advise throws, the list is unchanged.
          this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
          tmpSinkHelper.m_dwCookie = tmpCookie;
          tmpSinkHelper.m_OnRangeChangedDelegate = value;
          this.m_aEventSinkHelpers.Add(tmpSinkHelper);
        }
      }
      remove
      {
        lock (this) {
          if ((this.m_aEventSinkHelpers != null)) {
            int tmpCount = this.m_aEventSinkHelpers.Count;
            // Stops at the first helper whose delegate equals value, so a handler added twice
            // needs two removes. A handler that was never added leaves everything unchanged.
            for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
              IMDMeasurementChangedEvents_SinkHelper tmpSinkHelper = ((IMDMeasurementChangedEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
              if (((tmpSinkHelper.m_OnRangeChangedDelegate != null) 
                          && tmpSinkHelper.m_OnRangeChangedDelegate.Equals(value))) {
                this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                // tmpCount is the count before removal. With 3 helpers, removing one leaves 2 and
                // the connection stays. With 1 helper the list is now empty, so the connection
                // point is released and both fields are reset, and the next add calls Init again.
                if ((tmpCount > 1)) {
                  break;
                }
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
                break;
              }
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Works like OnRangeChanged but stores the handler in the helper's property-changed delegate;
    /// helpers for both events share one list and one connection point.
    /// </summary>
    public event IMDMeasurementChangedEvents_OnPropertyChangedEventHandler OnPropertyChanged
    {
      add
      {
        lock (this) {
          if ((this.m_ConnectionPoint == null)) {
            this.Init();
          }
          IMDMeasurementChangedEvents_SinkHelper tmpSinkHelper = new IMDMeasurementChangedEvents_SinkHelper();
          int tmpCookie = new int();
          this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
          tmpSinkHelper.m_dwCookie = tmpCookie;
          tmpSinkHelper.m_OnPropertyChangedDelegate = value;
          this.m_aEventSinkHelpers.Add(tmpSinkHelper);
        }
      }
      remove
      {
        lock (this) {
          if ((this.m_aEventSinkHelpers != null)) {
            int tmpCount = this.m_aEventSinkHelpers.Count;
            for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
              IMDMeasurementChangedEvents_SinkHelper tmpSinkHelper = ((IMDMeasurementChangedEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
              if (((tmpSinkHelper.m_OnPropertyChangedDelegate != null) 
                          && tmpSinkHelper.m_OnPropertyChangedDelegate.Equals(value))) {
                this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                if ((tmpCount > 1)) {
                  break;
                }
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
                break;
              }
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Only the container is kept, and only weakly; no connection is made until the first handler
    /// is added. The cast throws InvalidCastException here if the object does not implement
    /// IConnectionPointContainer.
    /// </summary>
    public IMDMeasurementChangedEvents_EventProvider(object connectionPointContainer) {
      this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainer)), false);
    }
    
    /// <summary>
    /// Runs the class's Finalize cleanup now, then calls GC.SuppressFinalize so the collector does
    /// not run it a second time.
    /// </summary>
    public void Dispose() {
      this.Finalize();
      System.GC.SuppressFinalize(this);
    }
  }
  /// <summary>
  /// Callback interface the sink helper implements; its GUID is what Init passes to
  /// FindConnectionPoint. Because it is IUnknown-based, its methods are bound by position, so their
  /// order must match the COM definition.
  /// </summary>
  [Guid("7A10A6A7-EA0A-4034-BA63-993E7650D8A3")]
  [ComImport()]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMDMeasurementChangedEvents {
    
    [MethodImpl(MethodImplOptions.InternalCall)]
    void OnRangeChanged([In()] int MeasurementIndex);
    
    [MethodImpl(MethodImplOptions.InternalCall)]
    void OnPropertyChanged([In()] int MeasurementIndex);
  }
  /// <summary>
  /// Handler shape for OnRangeChanged, taking the same measurement index the COM callback delivers;
  /// not exposed to COM.
  /// </summary>
  [ComVisible(false)]
  public delegate void IMDMeasurementChangedEvents_OnRangeChangedEventHandler([In()] int MeasurementIndex);
  [ComVisible(false)]
  public delegate void IMDMeasurementChangedEvents_OnPropertyChangedEventHandler([In()] int MeasurementIndex);
  [Guid("0A3700F9-4CAF-41FD-99C1-18A480CB79B5")]
  [ComImport()]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMDMeasureDataPoolAccess {
    
    /// <summary>
    /// Name is marshalled as a BSTR and the result comes back as a COM interface pointer; ForceLoad
    /// is passed as a plain int.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    torneTec.DSMDMInterfacesLib.IMDMeasurement GetMeasurement([In()] [MarshalAs(UnmanagedType.BStr)] string Name, [In()] int ForceLoad);
  }
  /// <summary>
  /// Dual interface, so its members can be called through the vtable or through IDispatch by the
  /// DispIds given. Each property's getter and setter share one DispId.
  /// </summary>
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
  [Guid("2CEC7293-9262-4838-9042-7A967FA6D50F")]
  [ComImport()]
  public interface IDSMeasurementFilesUserDataObject {
    
    [DispId(1610743808)]
    int DelayedLoading { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] [param: In()] set; }
    
    [DispId(1610743810)]
    int MDFFormat { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] [param: In()] set; }
    
    [DispId(1610743812)]
    int MDFXAxisDataType { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] [param: In()] set; }
    
    [DispId(1610743814)]
    int MDFXAxisResolution { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] [param: In()] set; }
  }
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
  [Guid("EC877021-6A04-41A1-B0DF-965CCE8218B6")]
  [ComImport()]
  public interface IDSMeasurementFilesUserDataObject2 : IDSMeasurementFilesUserDataObject {
    
    /// <summary>
    /// The base members are declared again with new so that this interface's vtable lists them
    /// first, in the base's order, followed by the added property.
    /// </summary>
    [DispId(1610743808)]
    new int DelayedLoading { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] [param: In()] set; }
    
    [DispId(1610743810)]
    new int MDFFormat { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] [param: In()] set; }
    
    [DispId(1610743812)]
    new int MDFXAxisDataType { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] [param: In()] set; }
    
    [DispId(1610743814)]
    new int MDFXAxisResolution { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] [param: In()] set; }
    
    /// <summary>
    /// The only member added over the base interface, with a DispId outside the base's sequence.
    /// </summary>
    [DispId(1610809344)]
    int MDFVariableNameStorage { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809344)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809344)] [param: In()] set; }
  }
}
