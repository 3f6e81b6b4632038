// Stand-in for the server product's interop assembly of torneTec.DSMDMInterfacesLib: only the
// interfaces and members that this library uses, with Guids of its own.
namespace torneTec.DSMDMInterfacesLib {
  using System.Runtime.InteropServices;

  [ComImport, Guid("7267F262-AECB-4DA1-94B0-5A8A020D4BBF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMDMeasurement {
  }

  [ComImport, Guid("DEF1D505-946D-4B77-AB36-C9DD9ADF596D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMDMeasurementBookmark {
  }

  [ComImport, Guid("C0E9F4D7-D588-4C89-BF3B-149D0BAF59CD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMDMeasurementBookmarks {
    [return: MarshalAs(UnmanagedType.Interface)]
    IMDMeasurementBookmark Item([In] int Index);

    int Count { get; }

    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    System.Collections.IEnumerator GetEnumerator();

    void Add([In] [MarshalAs(UnmanagedType.Interface)] IMDMeasurementBookmark pNewVal);

    void Remove([In] int Index);

    [ComAliasName("stdole.OLE_COLOR")]
    uint Color { get; [param: In] set; }
  }
}
