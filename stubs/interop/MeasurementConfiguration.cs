// Stand-in for the server product's interop assembly of torneTec.Common.MeasurementConfiguration:
// only the interface that this library uses, with a Guid of its own.
namespace torneTec.Common.MeasurementConfiguration {
  using System.Runtime.InteropServices;

  [ComImport, Guid("52C07177-C23C-48B3-9489-0085335184E7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IRecorderStorageInformation {
  }
}
