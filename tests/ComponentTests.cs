/*
 * xUnit tests for MeasureDataManagementClass that check its behaviour through return values,
 * thrown exceptions, events and the values its Site receives. xUnit makes a new instance of the
 * class for each Fact, so every test starts with its own Site and a component that is sited,
 * connected and has its pane inserted. Files are written into the temp folder under fixed names by
 * the File helper and opened by path, then looked up by name without extension. Bookmark tests use
 * the IMDBookmarksBridge view of the same component object.
 */
namespace torneTec.MeasureDataManagementInternalLib.Tests {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Runtime.InteropServices;
  using torneTec.CmnDSMDMInterfacesLib;
  using torneTec.DSMDMInterfacesLib;
  using torneTec.MeasureDataManagementInternalLib.Example;
  using Xunit;
  
  public class ComponentTests {
    
    /// <summary>
    /// A site whose pane shows text only.
    /// </summary>
    public class TextPaneSite : IMDComponentComBridgeSite, IMDStatusBarPaneBridge {
      public string Text;
      /// <summary>
      /// Keeps only the text; the lifecycle test checks that a site with this plain pane bridge
      /// still gets one pane and the file name as its text.
      /// </summary>
      public void SetText(string bstrText) { Text = bstrText; }
      public void SetTextColor(int color) { }
      public void SetBackgroundColor(int color) { }
    }
    
    /// <summary>
    /// Fresh for each Fact, because xUnit constructs the class once per test.
    /// </summary>
    readonly Site site = new Site();
    readonly MeasureDataManagementClass component = new MeasureDataManagementClass();
    
    /// <summary>
    /// Every test starts connected with a pane; ConnectToOtherComponents and StartupCompleted are
    /// called only in the lifecycle test.
    /// </summary>
    public ComponentTests() {
      component.SetSite(site);
      component.Connect();
      component.InsertGUIElements();
    }
    
    static string File(string name, string content) {
      string path = Path.Combine(Path.GetTempPath(), name);
      // Fully qualified, because the method's own name File hides System.IO.File inside the class.
      System.IO.File.WriteAllText(path, content);
      return path;
    }
    
    [Fact]
    public void LifecycleTakesThePaneFromTheSiteAndLetsItGo() {
      MeasureDataManagementClass other = new MeasureDataManagementClass();
      other.SetSite(site);
      other.Connect();
      other.ConnectToOtherComponents();
      Assert.Equal(1, other.InsertGUIElements());
      other.StartupCompleted();
      Assert.True(other.ShutDownRequest());
      other.RemoveComponentConnections();
      other.RemoveGUIElements();
      other.Disconnect();
      // other is disconnected here, so opening a file leaves the site's text null even though the
      // site is still set.
      other.OpenMeasurement(File("lifecycle.dat", "12345"));
      Assert.Null(site.Text);
      // Never sited, so no pane is inserted and the count is 0.
      MeasureDataManagementClass withoutSite = new MeasureDataManagementClass();
      Assert.Equal(0, withoutSite.InsertGUIElements());
      TextPaneSite textPaneSite = new TextPaneSite();
      // The disconnected component can be sited again and gets a pane; the pane text is the file
      // name with its extension.
      other.SetSite(textPaneSite);
      Assert.Equal(1, other.InsertGUIElements());
      other.OpenMeasurement(File("text.dat", "1"));
      Assert.Equal("text.dat", textPaneSite.Text);
    }
    
    [Fact]
    public void CommandsAreEnabledWhileConnectedAndToggleChecked() {
      bool enabled, isChecked;
      component.ExecuteCommand(4);
      component.GetCommandState(4, out enabled, out isChecked);
      Assert.True(enabled && isChecked);
      // The second execute unchecks the command again before Disconnect.
      component.ExecuteCommand(4);
      component.Disconnect();
      component.GetCommandState(4, out enabled, out isChecked);
      // After Disconnect the command is neither enabled nor checked.
      Assert.False(enabled || isChecked);
      Assert.Throws<COMException>(() => component.ExecuteCommand(4));
    }
    
    [Fact]
    public void BookmarkTypeStateIsOnUntilSet() {
      string name;
      bool recording, visualization;
      component.GetBookmarkTypeState((DSTBookmarkType)2, out name, out recording, out visualization);
      // The type name is built from the enum's integer value.
      Assert.Equal("Bookmark type 2", name);
      Assert.True(recording && visualization);
      component.SetBookmarkTypeState((DSTBookmarkType)2, false, true);
      component.GetBookmarkTypeState((DSTBookmarkType)2, out name, out recording, out visualization);
      Assert.False(recording);
      Assert.True(visualization);
    }
    
    [Fact]
    public void MeasurementsOpenFindAndClose() {
      // The helper writes the file x, and the suffix makes a path that does not exist; the
      // unchecked cast is needed because the HRESULT is above int.MaxValue.
      COMException missing = Assert.Throws<COMException>(() => component.OpenMeasurement(File("x", "") + ".missing"));
      Assert.Equal(unchecked((int)0x80030002), missing.ErrorCode);
      component.OpenMeasurement(File("first.dat", "1234567"));
      component.OpenMeasurement(File("second.dat", "89"));
      // After two files, the pane shows the last file's name with Maximum 2 and Value 2.
      Assert.Equal(new object[] { "second.dat", 2, 2 }, new object[] { site.Text, site.Maximum, site.Value });
      object measurement = component.GetMeasurementByIndex(1);
      Assert.Same(measurement, component.GetMeasurement("second"));
      Assert.Same(measurement, component.GetMeasurement("second", 1));
      Assert.True(measurement is IMDMeasurement);
      // Index 2 is past the two open measurements.
      Assert.Throws<ArgumentException>(() => component.GetMeasurementByIndex(2));
      Assert.Throws<ArgumentException>(() => component.GetMeasurement("third"));
      component.CloseMeasurement("first", false);
      // Closing the first measurement moves the second down to index 0.
      Assert.Same(measurement, component.GetMeasurementByIndex(0));
      component.CloseAllMeasurements(true);
      // After CloseAllMeasurements every lookup by name throws ArgumentException.
      Assert.Throws<ArgumentException>(() => component.GetMeasurement("second", 0));
    }
    
    [Fact]
    public void ExperimentHoldsOpenMeasurementsUntilClosed() {
      component.OpenMeasurement(File("trial.dat", "1"));
      // Only open measurements can join the experiment.
      Assert.Throws<ArgumentException>(() => component.AddToExperiment("other"));
      Assert.False(component.ExperimentContainsMeasurement("trial"));
      component.AddToExperiment("trial");
      Assert.True(component.ExperimentContainsMeasurement("trial"));
      component.CloseMeasurement("trial", false);
      Assert.False(component.ExperimentContainsMeasurement("trial"));
    }
    
    [Fact]
    public void SavingClearsChangesAndExportCopiesTheFile() {
      string path = File("saved.dat", "saved bytes");
      component.OpenMeasurement(path);
      // A rename marks the open measurement as changed, so ShutDownRequest returns false until it
      // is saved.
      component.VariableNameChanged(null, "a", "b");
      Assert.False(component.ShutDownRequest());
      component.SaveMeasurement("saved");
      Assert.True(component.ShutDownRequest());
      string export = component.CreateTempFileName("export", "bin");
      // GetTempPath ends in a separator, so /tmp/ is trimmed to /tmp and /tmp/export is the
      // expected prefix.
      Assert.StartsWith(Path.GetTempPath().TrimEnd('/') + "/export", export);
      // The extension is given without a dot, yet the name still ends in .bin.
      Assert.EndsWith(".bin", export);
      Assert.False(System.IO.File.Exists(export));
      component.ExportMeasurement("saved", export);
      Assert.Equal("saved bytes", System.IO.File.ReadAllText(export));
      System.IO.File.Delete(export);
      component.AddSaveDisplayedDataFile(path, new StorageInformation());
    }
    
    [Fact]
    public void VariableChangesRaiseEventsWithTheMeasurementIndex() {
      List<string> received = new List<string>();
      IMDMeasurementChangedEvents_Event events = Program.EventsOf<IMDMeasurementChangedEvents_Event>(component);
      // Each handler records the event kind and measurement index, so the expected list also
      // checks the order in which events are raised.
      events.OnRangeChanged += index => received.Add("range " + index);
      events.OnPropertyChanged += index => received.Add("property " + index);
      component.OpenMeasurement(File("one.dat", "1"));
      string path = File("two.dat", "2");
      component.OpenMeasurement(path);
      // two.dat is the second file opened, so the range event carries index 1.
      component.RemoveVariable(path, "Platform", "Variable");
      // A path that is not open throws ArgumentException and raises no event.
      Assert.Throws<ArgumentException>(() => component.RemoveVariable(File("three.dat", "3"), "Platform", "Variable"));
      // The null rename raises a property event for each open measurement in opening order: 0,
      // then 1.
      component.VariableNameChanged(null, "old", "new");
      Assert.Equal(new[] { "range 1", "property 0", "property 1" }, received);
      Assert.False(component.ShutDownRequest());
      ((IDisposable)events).Dispose();
    }
    
    [Fact]
    public void TimeCursorPositionIsTaken() {
      // This only checks that the call does not throw.
      component.OnNewTimeCursorPosition(3.25);
    }
    
    [Fact]
    public void EventProvidersUnadviseOnRemoveAndDispose() {
      List<int> received = new List<int>();
      IMDMeasurementChangedEvents_OnPropertyChangedEventHandler handler = index => received.Add(index);
      IMDMeasurementChangedEvents_Event events = Program.EventsOf<IMDMeasurementChangedEvents_Event>(component);
      events.OnPropertyChanged += handler;
      events.OnPropertyChanged += index => received.Add(index + 10);
      // Removing a lambda that was never added removes nothing.
      events.OnPropertyChanged -= index => received.Add(-1);
      component.OpenMeasurement(File("events.dat", "1"));
      component.VariableNameChanged(null, "a", "b");
      events.OnPropertyChanged -= handler;
      component.VariableNameChanged(null, "b", "c");
      ((IDisposable)events).Dispose();
      component.VariableNameChanged(null, "c", "d");
      // Trace: the first rename reaches both handlers (0 and 10), the second reaches only the
      // remaining one (10), and after Dispose the third reaches none.
      Assert.Equal(new[] { 0, 10, 10 }, received);
      ((IDisposable)Program.EventsOf<_MeasureDataManagementEvents_Event>(component)).Dispose();
    }
    
    [Fact]
    public void BookmarkCollectionIsTheCurrentMeasurementsList() {
      IMDBookmarksBridge bridge = (IMDBookmarksBridge)component;
      // With no measurement open there is no current bookmark list, so Count throws COMException.
      Assert.Throws<COMException>(() => component.Count);
      component.OpenMeasurement(File("bookmarks.dat", "1"));
      IMDMeasurementBookmark first = bridge.CreateAndAddBookmark("first", "", 0, 1.0, false);
      IMDMeasurementBookmark second = bridge.CreateAndAddBookmark("second", "", 0, 2.0, false);
      // Two bookmarks, so index 2 is past the end.
      Assert.Throws<ArgumentException>(() => component.Item(2));
      component.Remove(0);
      component.Add(first);
      // Remove(0) then Add moves first to the end: [second, first].
      Assert.Same(first, component.Item(1));
      IDSMeasurementBookmarks common = component;
      Assert.Equal(2, common.Count);
      // The common interface works on the same list: removing index 1 and adding first back keeps
      // [second, first].
      common.Remove(1);
      common.Add((IDSMeasurementBookmark)first);
      List<object> yielded = new List<object>();
      foreach (object bookmark in common) {
        yielded.Add(bookmark);
      }
      Assert.Equal(new object[] { second, first }, yielded);
      Assert.Equal(2, component.GetCurrentMeasurementBookmarks().Count);
      component.OpenMeasurement(File("empty.dat", "1"));
      // Opening a measurement makes its empty list the current one.
      Assert.Equal(0, bridge.CurrentMeasurementBookmarks.Count);
      component.Color = 0xFF8000;
      Assert.Equal(0xFF8000u, component.Color);
      // Color is a uint on the component and an int on the site, so 0xFF8000 is compared once as
      // each.
      Assert.Equal(0xFF8000, site.TextColor);
    }
    
    [Fact]
    public void SelectionChecksIndexesAndSwitchesTheCurrentMeasurement() {
      IMDBookmarksBridge bridge = (IMDBookmarksBridge)component;
      component.OpenMeasurement(File("selected.dat", "1"));
      IMDMeasurementBookmark bookmark = bridge.CreateAndAddBookmark("mark", "", 0, 1.0, false);
      component.OpenMeasurement(File("other.dat", "1"));
      // The bookmark belongs to selected.dat, but other.dat is current, so the update throws.
      Assert.Throws<ArgumentException>(() => component.UpdateBookmark(bookmark));
      // Measurement 1 (other.dat) has no bookmark at index 0.
      Assert.Throws<ArgumentException>(() => component.SelectBookmark(1, 0));
      // Selecting makes selected.dat current again, so Count is 1.
      component.SelectBookmark(0, 0);
      component.UpdateBookmark(bookmark);
      Assert.Equal(1, component.Count);
      // The same bookmark instance can be added a second time, which raises Count to 2.
      component.OnBookmarkAdded(bookmark, 0);
      Assert.Equal(2, component.Count);
      Assert.Throws<ArgumentException>(() => component.OnBookmarkAdded(bookmark, 5));
      component.ConfigureBookmarks(0, 1, new[] { 0 });
      // Index 2 is past the two bookmarks of measurement 0.
      Assert.Throws<ArgumentException>(() => component.ConfigureBookmarks(0, 2, new[] { 0 }));
    }
    
    [Fact]
    public void BookmarksBridgeCreatesActivatesAndHandlesDialogs() {
      IMDBookmarksBridge bridge = (IMDBookmarksBridge)component;
      // With false and no open measurement the call throws; with true it still returns a bookmark.
      Assert.Throws<COMException>(() => bridge.CreateAndAddBookmark("none", "", 0, 0, false));
      Assert.NotNull(bridge.CreateAndAddBookmark("loose", "", 0, 0, true));
      component.OpenMeasurement(File("bridge.dat", "1"));
      bridge.ResetBookmarkCounter();
      bridge.CreateAndAddBookmark("kept", "described", 1, 4.5, false);
      component.OpenMeasurement(File("later.dat", "1"));
      // Activating switches the current measurement back to bridge.dat, so Count is its one
      // bookmark.
      bridge.ActivateBookmark(0, 0);
      Assert.Equal(1, component.Count);
      bridge.UpdateRecordedBookmark(0, 0);
      bridge.UpdateCurrentMeasurementBookmark(0);
      Assert.Throws<ArgumentException>(() => bridge.UpdateCurrentMeasurementBookmark(1));
      Assert.Throws<ArgumentException>(() => bridge.ActivateBookmark(1, 0));
      bridge.ConfirmAllSetBookmarkDialogs();
      // The find dialog has not been shown yet, so closing it throws.
      Assert.Throws<COMException>(() => bridge.CloseFindBookmarkDialog());
      bridge.ShowFindBookmarksDialog(new[] { 0, 1 });
      bridge.CloseFindBookmarkDialog();
    }
  }
}
