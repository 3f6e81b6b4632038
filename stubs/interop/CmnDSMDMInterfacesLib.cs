// Stand-in for the server product's interop assembly of torneTec.CmnDSMDMInterfacesLib: only the
// types and members that this library uses, with Guids of its own.
namespace torneTec.CmnDSMDMInterfacesLib {
  using System.Runtime.InteropServices;

  public enum DSTBookmarkType {
  }

  [ComImport, Guid("6A248453-27AF-4580-B39F-CFDA104B8804"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IDSMeasurementBookmark {
  }

  [ComImport, Guid("9335FE09-A124-431E-8278-2C25566F1DA9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IDSMeasurementBookmarks {
    [return: MarshalAs(UnmanagedType.Interface)]
    IDSMeasurementBookmark Item([In] int Index);

    int Count { get; }

    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    System.Collections.IEnumerator GetEnumerator();

    void Add([In] [MarshalAs(UnmanagedType.Interface)] IDSMeasurementBookmark pNewVal);

    void Remove([In] int Index);
  }
}
