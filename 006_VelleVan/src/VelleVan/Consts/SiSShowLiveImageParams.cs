/*
 * Serializable live-image options: an optional show flag and a maximum height and width.
 */
using System;

namespace VelleVan.Consts
{
  [Serializable()]
  public class SiSShowLiveImageParams
  {
    public Nullable<bool> m_bShow;
    public int m_iMaxHeight;
    public int m_iMaxWidth;
  }
}
