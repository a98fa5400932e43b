/*
 * Builds control keys from a target, an optional kind and an ID. The numeric-ID constructor passes
 * its arguments straight to the generic base. The others go through Init, using kind 0 and an
 * empty ID when these are omitted.
 */
using System;
using VelleVan.Consts;

namespace VelleVan.Consts
{
  [Serializable]
  public class SiCControlKey : SiCGuiElementKey<SiEControlTarget, SiEControlTargetKind>
  {

    public SiCControlKey(SiEControlTarget eTarget, SiEControlTargetKind eTargetKind, uint uiTargetID)
      : base(eTarget, eTargetKind, uiTargetID)
    {
    }

    public SiCControlKey()
    {
    }

    public SiCControlKey(SiEControlTarget eTarget)
    {
      Init((int)eTarget, (int)0, "");
    }

    public SiCControlKey(SiEControlTarget eTarget, SiEControlTargetKind eTargetKind)
    {
      Init((int)eTarget, (int)eTargetKind, "");
    }

    public SiCControlKey(SiEControlTarget eTarget, SiEControlTargetKind eTargetKind, string sTargetID)
    {
      Init((int)eTarget, (int)eTargetKind, sTargetID);
    }

  }


}
