/*
 * Drives MeasureDataManagementClass and DSMeasurementMC3Class from the command line in the order a
 * host would, and prints each result to the console. Main sites the component with Site, connects
 * it and inserts its pane. It then goes through commands, bookmark-type settings, measurement
 * events, opening, saving and exporting files, bookmarks on the measurement opened last, and
 * closing. After that it sets MC3 triggers, records a stream file and opens that file as a
 * measurement, then tears the component down in the reverse order of setup. Calls that are meant
 * to fail go through Try, which prints the exception and carries on, and the pane values the
 * component pushes are kept in Site's fields.
 */
namespace torneTec.MeasureDataManagementInternalLib.Example {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Runtime.InteropServices;
  using torneTec.CmnDSMDMInterfacesLib;
  using torneTec.Common.MeasurementConfiguration;
  using torneTec.DSMDMInterfacesLib;
  
  /// <summary>
  /// The host application's site. It shows the status bar pane that the component takes on the
  /// console and keeps what it was last given.
  /// </summary>
  public class Site : IMDComponentComBridgeSite, IMDStatusBarProgressPaneBridge {
    /// <summary>
    /// Public fields so that tests can read back the last values the component pushed, such as the
    /// file name the pane shows after OpenMeasurement.
    /// </summary>
    public string Text;
    public int TextColor, Maximum, Value;
    public void SetText(string bstrText) { Text = bstrText; Console.WriteLine("pane text: " + bstrText); }
    /// <summary>
    /// X6 pads the colour to six hex digits, so 0x3080FF prints as 3080FF and 0xFF prints as
    /// 0000FF.
    /// </summary>
    public void SetTextColor(int color) { TextColor = color; Console.WriteLine("pane text colour: 0x{0:X6}", color); }
    /// <summary>
    /// The background colour is printed but not kept, so nothing can read it back afterwards.
    /// </summary>
    public void SetBackgroundColor(int color) { Console.WriteLine("pane background colour: 0x{0:X6}", color); }
    public void SetMaximum(int lMaximum) { Maximum = lMaximum; Console.WriteLine("pane maximum: " + lMaximum); }
    public void SetValue(int lValue) { Value = lValue; Console.WriteLine("pane value: " + lValue); }
  }
  
  /// <summary>
  /// StorageInformation is only passed to AddSaveDisplayedDataFile, and the interface it implements
  /// declares no members, so an empty body is enough.
  /// </summary>
  public class StorageInformation : IRecorderStorageInformation {
  }
  
  /// <summary>
  /// The recording options that the host hands to StartRecording.
  /// </summary>
  public class RecordingOptions : IDSMeasurementTriggerOptionsUserDataObject, IDSMeasurementFilesUserDataObject2 {
    /// <summary>
    /// The tests expect a DeadTime line in the stream header for this class, and none for an
    /// options object that lacks the trigger-options interface.
    /// </summary>
    public double DeadTime { get; set; }
    public int DelayedLoading { get; set; }
    public int MDFFormat { get; set; }
    public int MDFXAxisDataType { get; set; }
    public int MDFXAxisResolution { get; set; }
    /// <summary>
    /// This property comes from the second files interface; the tests expect it in the header as
    /// its integer value, for example 1 for vnsBlockgroupAndVariable.
    /// </summary>
    public int MDFVariableNameStorage { get; set; }
  }
  
  public static class Program {
    
    /// <summary>
    /// What the runtime does on Windows when a COM object is cast to an event interface: it
    /// creates the provider that the interface's ComEventInterface attribute names, with the object.
    /// </summary>
    public static T EventsOf<T>(object component) {
      // Takes the first matching attribute; a T without ComEventInterface gives an empty array,
      // and the indexer then throws IndexOutOfRangeException.
      ComEventInterfaceAttribute attribute = (ComEventInterfaceAttribute)typeof(T).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
      // The provider is built with the component as its single constructor argument; the caller
      // disposes it through IDisposable when done, as Main and the tests do.
      return (T)Activator.CreateInstance(attribute.EventProvider, component);
    }
    
    /// <summary>
    /// Catches every exception and prints it instead of rethrowing, so Main goes on after a call
    /// that fails.
    /// </summary>
    static void Try(string what, Action action) {
      try {
        action();
      } catch (Exception e) {
        // The HRESULT is printed as eight hex digits; the tests expect 0x80030002 when opening a
        // missing file.
        Console.WriteLine("{0} failed: {1} 0x{2:X8} {3}", what, e.GetType().Name, e.HResult, e.Message);
      }
    }
    
    public static int Main(string[] args) {
      // Nine arguments are needed because the titles start at args[8], so at least one bookmark is
      // created; the method returns 2 on a usage error.
      if (args.Length < 9) {
        Console.Error.WriteLine("usage: Example.exe COMMAND-ID BOOKMARK-TYPE FILE1 FILE2 TIME STREAM-FILE PRE-TRIGGER POST-TRIGGER TITLE...");
        return 2;
      }
      int commandId = int.Parse(args[0]);
      // The enum cast accepts any integer, whether or not it names a member.
      DSTBookmarkType bookmarkType = (DSTBookmarkType)int.Parse(args[1]);
      // double.Parse uses the current culture, so the decimal separator in TIME, PRE-TRIGGER and
      // POST-TRIGGER depends on it.
      double time = double.Parse(args[4]);
      Site site = new Site();
      MeasureDataManagementClass component = new MeasureDataManagementClass();
      
      // Component lifecycle, commands, bookmark-type settings
      component.SetSite(site);
      // The component is not connected yet at this point; the tests expect ExecuteCommand on an
      // unconnected component to throw COMException.
      Try("ExecuteCommand before Connect", () => component.ExecuteCommand(commandId));
      // Same order as the lifecycle test: Connect, ConnectToOtherComponents, InsertGUIElements,
      // then StartupCompleted.
      component.Connect();
      component.ConnectToOtherComponents();
      // The tests expect 1 pane with a site and 0 without one.
      Console.WriteLine("InsertGUIElements: {0} pane(s)", component.InsertGUIElements());
      component.StartupCompleted();
      bool enabled, isChecked, recording, visualization;
      // The first successful execute leaves the command checked; a second one would uncheck it
      // again.
      component.ExecuteCommand(commandId);
      component.GetCommandState(commandId, out enabled, out isChecked);
      Console.WriteLine("command {0}: enabled {1}, checked {2}", commandId, enabled, isChecked);
      string typeName;
      // Before any set, the tests expect both flags true and the name "Bookmark type N".
      component.GetBookmarkTypeState(bookmarkType, out typeName, out recording, out visualization);
      Console.WriteLine("{0}: recording {1}, visualization {2}", typeName, recording, visualization);
      // Turns recording off and keeps visualization on, so the second print shows recording False.
      component.SetBookmarkTypeState(bookmarkType, false, true);
      component.GetBookmarkTypeState(bookmarkType, out typeName, out recording, out visualization);
      Console.WriteLine("{0}: recording {1}, visualization {2}", typeName, recording, visualization);
      
      // Measurement-changed events
      IMDMeasurementChangedEvents_Event events = EventsOf<IMDMeasurementChangedEvents_Event>(component);
      IMDMeasurementChangedEvents_OnRangeChangedEventHandler onRange = index => Console.WriteLine("event OnRangeChanged({0})", index);
      IMDMeasurementChangedEvents_OnPropertyChangedEventHandler onProperty = index => Console.WriteLine("event OnPropertyChanged({0})", index);
      events.OnRangeChanged += onRange;
      events.OnPropertyChanged += onProperty;
      // A new lambda equals none of the added delegates, so this removal matches nothing and both
      // handlers stay subscribed.
      events.OnRangeChanged -= index => Console.WriteLine("never added");
      
      // Measurements, experiment, variables, save and export, time cursor
      Try("OpenMeasurement of a missing file", () => component.OpenMeasurement(args[2] + ".missing"));
      // Measurements are indexed in opening order, so the first file is index 0 and the second is
      // index 1.
      component.OpenMeasurement(args[2]);
      component.OpenMeasurement(args[3]);
      // Measurements are looked up by file name without extension; the pane shows the name with
      // extension.
      string first = Path.GetFileNameWithoutExtension(args[2]), second = Path.GetFileNameWithoutExtension(args[3]);
      object byIndex = component.GetMeasurementByIndex(0);
      // == on object compares references, so this prints True only when all three lookups return
      // the same instance.
      Console.WriteLine("GetMeasurementByIndex, GetMeasurement and IMDMeasureDataPoolAccess give one measurement: {0}",
        byIndex == component.GetMeasurement(first) && byIndex == component.GetMeasurement(first, 1) && byIndex is IMDMeasurement);
      // The tests expect AddToExperiment on a name that is not open to throw ArgumentException.
      component.AddToExperiment(first);
      // Only the first measurement was added, so this should print True for the first and False
      // for the second.
      Console.WriteLine("experiment contains {0}: {1}, {2}: {3}", first, component.ExperimentContainsMeasurement(first), second, component.ExperimentContainsMeasurement(second));
      // RemoveVariable takes a file path rather than a measurement name, and raises OnRangeChanged
      // with that measurement's index, here 0.
      component.RemoveVariable(args[2], "Platform", "Group/Variable");
      // With null, OnPropertyChanged is raised for each open measurement in opening order (0, then
      // 1), and each one gets an unsaved change, so ShutDownRequest prints False.
      component.VariableNameChanged(null, "Speed", "Velocity");
      Console.WriteLine("ShutDownRequest with unsaved changes: {0}", component.ShutDownRequest());
      // Both measurements are saved because the null rename above touched both of them.
      component.SaveMeasurement(first);
      component.SaveMeasurement(second);
      Console.WriteLine("ShutDownRequest after saving: {0}", component.ShutDownRequest());
      // Only a name is made here; the tests assert the file does not exist until ExportMeasurement
      // writes it.
      string export = component.CreateTempFileName("export", ".dat");
      component.ExportMeasurement(first, export);
      // The export is a copy of the measurement's file, so the text comparison prints True.
      Console.WriteLine("exported {0}: {1} bytes, same as {2}: {3}", export, new FileInfo(export).Length, args[2], File.ReadAllText(export) == File.ReadAllText(args[2]));
      component.AddSaveDisplayedDataFile(args[3], new StorageInformation());
      component.OnNewTimeCursorPosition(time);
      
      // Bookmark collection, selection, bookmarks bridge, on the measurement opened last
      IMDBookmarksBridge bridge = (IMDBookmarksBridge)component;
      bridge.ResetBookmarkCounter();
      // The keys are the bookmark instances; the enumerator below yields those same instances, so
      // the lookup in the loop finds them.
      Dictionary<object, string> titles = new Dictionary<object, string>();
      for (int i = 8; i < args.Length; i++) {
        // Bookmarks go onto the current measurement, which is the second file; with false as the
        // last argument, the tests expect a COMException when no measurement is open.
        titles[bridge.CreateAndAddBookmark(args[i], "set by the example", (int)bookmarkType, time, false)] = args[i];
      }
      List<string> yielded = new List<string>();
      // Enumerating the component yields the current measurement's bookmarks in list order.
      foreach (IMDMeasurementBookmark bookmark in component) {
        yielded.Add(titles[bookmark]);
      }
      Console.WriteLine("Count {0}, IDSMeasurementBookmarks.Count {1}, foreach yields {2}", component.Count, ((IDSMeasurementBookmarks)component).Count, string.Join(", ", yielded));
      // Item(Count) is one past the end; the tests expect ArgumentException.
      Try("Item past the end", () => component.Item(component.Count));
      // The next steps need two or more titles. With titles A and B the list is [A, B]; Remove(0)
      // gives [B], Add gives [B, A], and the second Remove(0) gives [A], so moved is still there
      // for SelectBookmark(1, 0) and UpdateBookmark. With one title that list ends empty, and the
      // tests expect SelectBookmark on a measurement without bookmarks to throw ArgumentException,
      // which Main does not catch.
      IMDMeasurementBookmark moved = component.Item(0);
      component.Remove(0);
      component.Add(moved);
      ((IDSMeasurementBookmarks)component).Remove(0);
      // The second argument is a measurement index; the tests expect an index past the open
      // measurements to throw ArgumentException.
      component.OnBookmarkAdded(moved, 0);
      // Setting Color also sets the pane's text colour, which the next line shows through
      // site.TextColor.
      component.Color = 0x3080FF;
      Console.WriteLine("Color 0x{0:X6}, pane text colour 0x{1:X6}", component.Color, site.TextColor);
      Console.WriteLine("GetCurrentMeasurementBookmarks().Count {0}, CurrentMeasurementBookmarks.Count {1}",
        component.GetCurrentMeasurementBookmarks().Count, bridge.CurrentMeasurementBookmarks.Count);
      // Arguments are measurement index, then bookmark index; selecting a bookmark makes its
      // measurement the current one.
      component.SelectBookmark(1, 0);
      component.UpdateBookmark(moved);
      component.ConfigureBookmarks(1, 0, new int[] { 0, 1 });
      bridge.ActivateBookmark(1, 0);
      bridge.UpdateRecordedBookmark(1, 0);
      bridge.UpdateCurrentMeasurementBookmark(0);
      bridge.ConfirmAllSetBookmarkDialogs();
      // The tests expect CloseFindBookmarkDialog to throw COMException unless this dialog was
      // shown first.
      bridge.ShowFindBookmarksDialog(new int[] { 0, 1 });
      bridge.CloseFindBookmarkDialog();
      
      // Closing a measurement also takes it out of the experiment, so the next line prints False.
      component.CloseMeasurement(first, false);
      Console.WriteLine("experiment contains {0} after closing it: {1}", first, component.ExperimentContainsMeasurement(first));
      component.CloseAllMeasurements(true);
      // Handlers are removed before the provider is disposed; after removal they no longer receive
      // events.
      events.OnRangeChanged -= onRange;
      events.OnPropertyChanged -= onProperty;
      ((IDisposable)events).Dispose();
      ((IDisposable)EventsOf<_MeasureDataManagementEvents_Event>(component)).Dispose();
      
      // Measuring and recording, recording options
      DSMeasurementMC3Class mc3 = new DSMeasurementMC3Class();
      // The trigger values are written into the stream header as PreTrigger and PostTrigger lines.
      mc3.put_PreTrigger(double.Parse(args[6]));
      mc3.put_PostTrigger(double.Parse(args[7]));
      double pre = 0, post = 0;
      mc3.get_PreTrigger(ref pre);
      mc3.get_PostTrigger(ref post);
      Console.WriteLine("triggers: {0} before, {1} after", pre, post);
      RecordingOptions options = new RecordingOptions { DeadTime = time, DelayedLoading = 1, MDFFormat = 4, MDFXAxisDataType = 2, MDFXAxisResolution = 1000, MDFVariableNameStorage = (int)MdfVariableNameStorageEnum.vnsFullPath };
      // The tests expect StartRecording before StartMeasuring to throw COMException.
      Try("StartRecording before StartMeasuring", () => mc3.StartRecording(args[5], options));
      mc3.StartMeasuring();
      // With no format argument the header carries FormatID=9476.
      mc3.StartRecording(args[5], options);
      // StopRecording has to come before StopMeasuring, because the tests expect StopMeasuring to
      // end the recording too and a later StopRecording to throw COMException.
      mc3.StopRecording();
      mc3.StopMeasuring();
      // The header is plain text: "MC3 stream", FormatID, PreTrigger, PostTrigger, then the option
      // lines, one per line.
      Console.WriteLine("stream file {0}:\n{1}", args[5], File.ReadAllText(args[5]));
      component.OpenMeasurement(args[5]);
      Console.WriteLine("opened the stream file as measurement {0}", Path.GetFileNameWithoutExtension(args[5]));
      
      Console.WriteLine("ShutDownRequest: {0}", component.ShutDownRequest());
      // Teardown runs in the reverse order of setup; after Disconnect, the tests show that opening
      // a file no longer updates the site's pane.
      component.RemoveComponentConnections();
      component.RemoveGUIElements();
      component.Disconnect();
      return 0;
    }
  }
}
