using System;

namespace VelleVan.Consts
{
  /// <summary>
  /// Addresses one GUI element by target, target kind and target ID. The derived keys fix the two
  /// enum types and fill the key through the constructors or Init.
  /// </summary>
  [Serializable()]
  public class SiCGuiElementKey<TTarget, TKind>
    where TTarget : struct
    where TKind : struct
  {
    public TTarget eTarget;
    public TKind eTargetKind;
    public String sTargetID;

    public SiCGuiElementKey()
    {
      sTargetID = "";
    }

    public SiCGuiElementKey(TTarget eTarget, TKind eTargetKind, UInt32 uiTargetID)
    {
      Init(Convert.ToInt32(eTarget), Convert.ToInt32(eTargetKind), uiTargetID.ToString());
    }

    public void Init(int iTarget, int iTargetKind, String sID)
    {
      eTarget = (TTarget)Enum.ToObject(typeof(TTarget), iTarget);
      eTargetKind = (TKind)Enum.ToObject(typeof(TKind), iTargetKind);
      sTargetID = sID;
    }

    public override string ToString()
    {
      return string.Format("{0}, {1}, {2}", eTarget, eTargetKind, sTargetID);
    }
  }
}
