// Stand-in for the server product's interop assembly of torneTec.MEASUREDATAMANAGEMENTSVRLib: only
// the interface that DSMeasurementMC3Class exposes, with a Guid of its own.
namespace torneTec.MEASUREDATAMANAGEMENTSVRLib {
  using System.Runtime.InteropServices;

  [ComImport, Guid("957A04C2-FE72-4739-9F80-6D74ADF05483"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface DSMeasurementMC3 {
  }
}
