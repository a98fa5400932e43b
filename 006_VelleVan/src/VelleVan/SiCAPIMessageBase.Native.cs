using System;

namespace VelleVan
{
  using SiCRTMessageBase = SiVControl.SiCRTMessageBase;

  ////////////////////////////////////////////////////////////////////////////////
  public abstract partial class SiCAPIMessageBase
  {
    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Hands the stored native message to the CAPI and returns at once.
    /// </summary>
    public unsafe void Post()
    {
      m_pMessage->Post();
    }

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Hands the stored native message to the CAPI, which handles it before returning.
    /// </summary>
    public unsafe void Send()
    {
      m_pMessage->Send();
    }

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Frees the native message copy; a second call finds it already gone.
    /// </summary>
    private unsafe void Cleanup()
    {
      if (m_pMessage != null)
      {
        SiCRTMessageCore.DeleteMessage(m_pMessage);
        m_pMessage = null;
      }
    }
  }
}
