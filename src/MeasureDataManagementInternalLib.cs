/*
 * Declares the COM interop types for measurement data management. These are a sink helper that
 * implements the outgoing event interface, and an event provider that finds that interface's
 * connection point on a COM object. There are also three imported IUnknown interfaces, for
 * bookmarks, for component lifecycle and measurements, and for status bar panes. The provider
 * holds its connection-point container only weakly and looks up the connection point in Init,
 * which also creates an empty sink-helper list. Dispose then runs Finalize and suppresses the
 * finalizer.
 */
namespace torneTec.MeasureDataManagementInternalLib  {
using System;
using System.Runtime.InteropServices;
using torneTec.DSMDMInterfacesLib;

#pragma warning disable 0108

/// <summary>
/// ClassInterfaceType.None generates no class interface, so COM clients reach the helper only
/// through _MeasureDataManagementEvents, and FHidden keeps it out of type-library browsers.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _MeasureDataManagementEvents_SinkHelper: _MeasureDataManagementEvents
{
	/// <summary>
	/// Public and zeroed on construction, so the provider can store and read a value for each sink
	/// helper it creates.
	/// </summary>
	public int m_dwCookie;
	internal _MeasureDataManagementEvents_SinkHelper()
	{
		m_dwCookie = 0;
	}
}


internal sealed partial class _MeasureDataManagementEvents_EventProvider: _MeasureDataManagementEvents_Event, IDisposable
{
	/// <summary>
	/// Weak, so the provider does not keep the COM object alive; once that object is collected,
	/// Target is null and the call in Init throws NullReferenceException.
	/// </summary>
	private System.WeakReference m_wkConnectionPointContainer;
	/// <summary>
	/// Stays null until Init runs, so any code using the sink list must run after Init.
	/// </summary>
	private System.Collections.ArrayList m_aEventSinkHelpers;
	private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
	private void Init()
	{
		// Identifies the outgoing event interface whose connection point is looked up.
		Guid tmpGuid = typeof(_MeasureDataManagementEvents).GUID;
		// FindConnectionPoint reports a missing connection point through its HRESULT, so on return
		// m_ConnectionPoint is filled.
		((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmpGuid, out m_ConnectionPoint);
		m_aEventSinkHelpers = new System.Collections.ArrayList();
	}

	/// <summary>
	/// The cast throws InvalidCastException when the argument lacks IConnectionPointContainer, so a
	/// wrong object fails here rather than later in Init; with trackResurrection false the
	/// reference clears as soon as the object becomes finalizable.
	/// </summary>
	public _MeasureDataManagementEvents_EventProvider(object connectionPointContainer)
	{
		m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) connectionPointContainer, false);
	}

	public void Dispose()
	{
		// Finalize does the cleanup; suppressing finalization afterwards stops the garbage
		// collector from running it a second time.
		Finalize();
		GC.SuppressFinalize(this);
	}
}

/// <summary>
/// Calls go through vtable slots in declaration order, so adding, removing or reordering members
/// shifts every later slot and calls the wrong native method.
/// </summary>
[ComImport]
[Guid("EB8D37CC-C9EF-445A-80D3-B44885D5509A")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IMDBookmarksBridge 
{
  /// <summary>
  /// The getter takes a vtable slot like a method, and the native pointer it returns is wrapped as
  /// the managed bookmarks interface.
  /// </summary>
  [DispId(1610678272)]
  torneTec.DSMDMInterfacesLib.IMDMeasurementBookmarks CurrentMeasurementBookmarks {[return:MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]get;}
    
  
  void ResetBookmarkCounter();
    
  
  void ActivateBookmark([In]int lMeasurementIndex, [In]int lBookmarkIndex);
    
  
  /// <summary>
  /// Strings cross as BSTRs, and the bool crosses as a 4-byte Win32 BOOL by default; a failing
  /// HRESULT surfaces as an exception instead of a null result.
  /// </summary>
  [return: MarshalAs(UnmanagedType.Interface)]
  torneTec.DSMDMInterfacesLib.IMDMeasurementBookmark CreateAndAddBookmark([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrTitle, [In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDescription, [In] int lType, [In] double dTimestamp, [In] bool bIgnoreMeasurementState);
    
  
  void UpdateRecordedBookmark([In] int lMeasurementIndex, [In] int lBookmarkIndex);
    
  
  void UpdateCurrentMeasurementBookmark([In] int lBookmarkIndex);
    
  
  void ConfirmAllSetBookmarkDialogs();
    
  
  /// <summary>
  /// A managed array parameter on a COM interface marshals as a SAFEARRAY by default.
  /// </summary>
  void ShowFindBookmarksDialog([In] int[] MeasurementIndices);
    
  
  void CloseFindBookmarkDialog();
}

[ComImport]
[Guid("CB6758F2-2F39-4827-A160-2935F9BAE0A7")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IMDComponentComBridge 
{
  void SetSite([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
  IMDComponentComBridgeSite pSite);
    
  
  void Connect();
    
  
  void ConnectToOtherComponents();
    
  
  /// <summary>
  /// The int result is the native [out, retval] parameter, and the HRESULT itself is checked by the
  /// runtime.
  /// </summary>
  int InsertGUIElements();
    
  
  void StartupCompleted();
    
  
  /// <summary>
  /// The bool comes back through the [out, retval] slot as a 4-byte BOOL.
  /// </summary>
  bool ShutDownRequest();
    
  
  void RemoveComponentConnections();
    
  
  void RemoveGUIElements();
    
  
  void Disconnect();
    
  
  void ExecuteCommand([In] int lCommandId);
    
  
  /// <summary>
  /// Both flags are filled by the component.
  /// </summary>
  void GetCommandState([In] int lCommandId, out bool pbIsEnabled, out bool pbIsChecked);
    
  
  void GetBookmarkTypeState([In] torneTec.CmnDSMDMInterfacesLib.DSTBookmarkType lBookmarkType, 	[MarshalAs(UnmanagedType.BStr)] out string bstrTypeName, 	out bool pbIsRecordingActive, out bool pbIsVisualizationActive);
    
  
  void SetBookmarkTypeState([In] torneTec.CmnDSMDMInterfacesLib.DSTBookmarkType lBookmarkType, [In] bool bIsRecordingActive, [In] bool bIsVisualizationActive);
    
  
  void OnNewTimeCursorPosition([In] double dNewPosition);
    
  
  void OpenMeasurement([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrFilePath);
    
  
  void ExportMeasurement([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrName, [In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrExportFilePath);
    
  
  bool ExperimentContainsMeasurement([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrName);
    
  
  void AddToExperiment([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrName);
    
  
  void SaveMeasurement([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrName);
    
  
  void CloseMeasurement([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrName, [In]
  bool bAsk);
    
  
  void CloseAllMeasurements([In]
  bool bAsk);
    
  
  /// <summary>
  /// The IUnknown comes back as a plain object, and callers cast it to the interface they need,
  /// which the runtime resolves through QueryInterface.
  /// </summary>
  [return: MarshalAs(UnmanagedType.IUnknown)]
  object GetMeasurementByIndex([In] int lIndex);
    
  
  [return: MarshalAs(UnmanagedType.IUnknown)]
  object GetMeasurement([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrName);
    
  
  void RemoveVariable([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrFileName, [In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrPlatformName, [In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrVariablePath);
    
  
  [return: MarshalAs(UnmanagedType.BStr)]
  string CreateTempFileName([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrPrefix, [In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrExtension);
    
  
  /// <summary>
  /// piStorageInfo is passed as an interface pointer, so the component receives a reference to the
  /// caller's object.
  /// </summary>
  void AddSaveDisplayedDataFile([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrStreamFile, [In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
  torneTec.Common.MeasurementConfiguration.IRecorderStorageInformation piStorageInfo);
    
  
  [return: MarshalAs(UnmanagedType.Interface)]
  torneTec.DSMDMInterfacesLib.IMDMeasurementBookmarks GetCurrentMeasurementBookmarks();
    
  
  void VariableNameChanged([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
  object piVariable, [In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrOldName, [In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrNewName);
    
  
  void UpdateBookmark([MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
  torneTec.DSMDMInterfacesLib.IMDMeasurementBookmark piBookmark);
    
  
  void SelectBookmark([In] int lMeasurementIndex, [In] int lBookmarkIndex);
    
  
  void OnBookmarkAdded([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
  torneTec.DSMDMInterfacesLib.IMDMeasurementBookmark piBookmark, [In]
  int lIndex);
    
  
  void ConfigureBookmarks([In]
  int lMeasurementIndex, [In]
  int lBookmarkIndex, [In]
  int[] saActiveMeasurements);
}

/// <summary>
/// Vtable-based like the other bridges, so member order fixes the binary layout.
/// </summary>
[ComImport]
[Guid("A895DB94-A31C-4A00-B05C-DAFD3BE10F01")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IMDStatusBarPaneBridge 
{
    
  
  void SetText([In,MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
  string bstrText);
    
  
  /// <summary>
  /// The int is passed through unchanged; this interface does not convert it.
  /// </summary>
  void SetTextColor(int color);
    
  
  void SetBackgroundColor(int color);
}

#pragma warning restore 108
}
