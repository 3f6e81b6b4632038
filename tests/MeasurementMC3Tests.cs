/*
 * xUnit tests for DSMeasurementMC3Class that check trigger values round-trip, that recording needs
 * measuring to be running, and what the stream header holds. Each test gets its own instance and a
 * stream path made unique with a new Guid. The header is compared as text, including which option
 * lines appear for each kind of options object.
 */
namespace torneTec.MeasureDataManagementInternalLib.Tests {
  using System;
  using System.IO;
  using System.Runtime.InteropServices;
  using torneTec.MeasureDataManagementInternalLib.Example;
  using Xunit;
  
  public class MeasurementMC3Tests {
    readonly DSMeasurementMC3Class mc3 = new DSMeasurementMC3Class();
    /// <summary>
    /// The Guid keeps each test's stream file apart in the shared temp folder.
    /// </summary>
    readonly string stream = Path.Combine(Path.GetTempPath(), "mc3-" + Guid.NewGuid() + ".stream");
    
    /// <summary>
    /// Files options of the first version only, without MDFVariableNameStorage.
    /// </summary>
    public class FilesOptions : IDSMeasurementFilesUserDataObject {
      public int DelayedLoading { get; set; }
      public int MDFFormat { get; set; }
      public int MDFXAxisDataType { get; set; }
      public int MDFXAxisResolution { get; set; }
    }
    
    [Fact]
    public void RecordingNeedsMeasuringAndWritesTheHeader() {
      mc3.put_PreTrigger(1.5);
      mc3.put_PostTrigger(4);
      double pre = 0, post = 0;
      mc3.get_PreTrigger(ref pre);
      mc3.get_PostTrigger(ref post);
      Assert.Equal(new[] { 1.5, 4 }, new[] { pre, post });
      Assert.Throws<COMException>(() => mc3.StartRecording(stream, null));
      mc3.StartMeasuring();
      mc3.StartRecording(stream, null);
      // StopMeasuring also ends the recording, so StopRecording afterwards throws.
      mc3.StopMeasuring();
      Assert.Throws<COMException>(() => mc3.StopRecording());
      // A null options object adds no option lines, and 4.0 is written as 4.
      Assert.Equal("MC3 stream\nFormatID=9476\nPreTrigger=1.5\nPostTrigger=4\n", File.ReadAllText(stream));
    }
    
    [Fact]
    public void RecordingOptionsGoIntoTheHeader() {
      mc3.StartMeasuring();
      RecordingOptions options = new RecordingOptions { DeadTime = 0.25, DelayedLoading = 1, MDFFormat = 4, MDFXAxisDataType = 2, MDFXAxisResolution = 100, MDFVariableNameStorage = (int)MdfVariableNameStorageEnum.vnsBlockgroupAndVariable };
      // The third argument replaces the default FormatID 9476.
      mc3.StartRecording(stream, options, 42);
      mc3.StopRecording();
      Assert.EndsWith("FormatID=42\nPreTrigger=0\nPostTrigger=0\nDeadTime=0.25\nDelayedLoading=1\nMDFFormat=4\nMDFXAxisDataType=2\nMDFXAxisResolution=100\nMDFVariableNameStorage=1\n", File.ReadAllText(stream));
      // Reuses the same path; this object has neither DeadTime nor MDFVariableNameStorage, so
      // neither line is written.
      mc3.StartRecording(stream, new FilesOptions { DelayedLoading = 0, MDFFormat = 3, MDFXAxisDataType = 1, MDFXAxisResolution = 10 });
      mc3.StopRecording();
      Assert.EndsWith("PostTrigger=0\nDelayedLoading=0\nMDFFormat=3\nMDFXAxisDataType=1\nMDFXAxisResolution=10\n", File.ReadAllText(stream));
    }
  }
}
