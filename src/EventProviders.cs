namespace torneTec.MeasureDataManagementInternalLib {
  using System.Runtime.InteropServices;
  
  internal sealed partial class _MeasureDataManagementEvents_EventProvider {
    
    /// <summary>
    /// Unadvises every sink helper still in the list and releases the connection point, as remove
    /// does when the last sink goes.
    /// </summary>
    public void Finalize() {
      lock (this) {
        if ((this.m_ConnectionPoint != null)) {
          foreach (_MeasureDataManagementEvents_SinkHelper tmpSinkHelper in this.m_aEventSinkHelpers) {
            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
          }
          Marshal.ReleaseComObject(this.m_ConnectionPoint);
          this.m_ConnectionPoint = null;
          this.m_aEventSinkHelpers = null;
        }
      }
    }
  }
  
  internal sealed partial class IMDMeasurementChangedEvents_EventProvider {
    
    /// <summary>
    /// Unadvises every sink helper still in the list and releases the connection point, as remove
    /// does when the last sink goes.
    /// </summary>
    public void Finalize() {
      lock (this) {
        if ((this.m_ConnectionPoint != null)) {
          foreach (IMDMeasurementChangedEvents_SinkHelper tmpSinkHelper in this.m_aEventSinkHelpers) {
            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
          }
          Marshal.ReleaseComObject(this.m_ConnectionPoint);
          this.m_ConnectionPoint = null;
          this.m_aEventSinkHelpers = null;
        }
      }
    }
  }
}
