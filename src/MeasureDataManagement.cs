namespace torneTec.MeasureDataManagementInternalLib {
  using System.Runtime.InteropServices;
  
  /// <summary>
  /// Default interface of the component; the host calls none of its members, so it has none.
  /// </summary>
  [ComImport()]
  [Guid("0FF0CF42-1751-4449-B864-6F452626EF74")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface _MeasureDataManagement {
  }
  
  /// <summary>
  /// Coclass interface: `new MeasureDataManagement()` creates MeasureDataManagementClass.
  /// </summary>
  [ComImport()]
  [Guid("0FF0CF42-1751-4449-B864-6F452626EF74")]
  [CoClass(typeof(MeasureDataManagementClass))]
  public interface MeasureDataManagement : _MeasureDataManagement, _MeasureDataManagementEvents_Event {
  }
  
  /// <summary>
  /// Source interface named by ComSourceInterfaces on MeasureDataManagementClass; it has no methods.
  /// </summary>
  [ComImport()]
  [Guid("C70432CC-3D29-4798-A626-8FBB02009DAD")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface _MeasureDataManagementEvents {
  }
  
  [ComEventInterface(typeof(_MeasureDataManagementEvents), typeof(_MeasureDataManagementEvents_EventProvider))]
  [ComVisible(false)]
  public interface _MeasureDataManagementEvents_Event {
  }
  
  [ComEventInterface(typeof(IMDMeasurementChangedEvents), typeof(IMDMeasurementChangedEvents_EventProvider))]
  [ComVisible(false)]
  public interface IMDMeasurementChangedEvents_Event {
    
    event IMDMeasurementChangedEvents_OnRangeChangedEventHandler OnRangeChanged;
    
    event IMDMeasurementChangedEvents_OnPropertyChangedEventHandler OnPropertyChanged;
  }
  
  /// <summary>
  /// The site that the host hands to SetSite; the component calls none of its members.
  /// </summary>
  [ComImport()]
  [Guid("96BD2E14-69DD-4680-B14D-42B65D1D3B91")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMDComponentComBridgeSite {
  }
}
