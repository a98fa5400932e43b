/*
 * Key type for new-mill selection list elements, made of a target enum, a kind enum and an ID like
 * the other SiCGuiElementKey keys. Only the numeric-ID constructor hands its arguments to the base
 * constructor. The others call the parameterless base first and then fill the key through Init,
 * with both enums cast to int.
 */
#region Using declarations

using System;

#endregion

namespace VelleVan.Consts
{
  #region CLR -> C structures

  /*****************************************[ SiCNewMillSelectionListKey ]*/

  [Serializable()]
  public class SiCNewMillSelectionListKey : SiCGuiElementKey<SiENewMillSelectionTarget,
                                                             SiENewMillSelectionTargetKind>
  {
    #region Constructors / Destructor

    /// <summary>
    /// Special constructor
    /// </summary>
    /// <param name="eTarget"></param>
    /// <param name="eTargetKind"></param>
    /// <param name="uiTargetID"></param>
    public SiCNewMillSelectionListKey(SiENewMillSelectionTarget eTarget, SiENewMillSelectionTargetKind eTargetKind, UInt32 uiTargetID)
      : base(eTarget, eTargetKind, uiTargetID)
    {
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public SiCNewMillSelectionListKey()
      : base()
    {
    }
    /// <summary>Target specific constructor</summary>
    public SiCNewMillSelectionListKey(SiENewMillSelectionTarget eTarget) : base()
    {
      // With only a target, Init gets kind 0 and an empty string ID; in these Init-based
      // constructors the ID is always passed as a string, never as the UInt32 form.
      Init((int)eTarget,
          (int)0,
          (string)"");
    }

    /// <summary>Target specific constructor</summary>
    public SiCNewMillSelectionListKey(SiENewMillSelectionTarget eTarget,
                                      SiENewMillSelectionTargetKind eTargetKind) : base()
    {
      Init((int)eTarget,
           (int)eTargetKind,
           (String)"");
    }

    /// <summary>Target specific constructor</summary>
    public SiCNewMillSelectionListKey(SiENewMillSelectionTarget eTarget,
                                      SiENewMillSelectionTargetKind eTargetKind,
                                       string sTargetID) : base()
    {
      Init((int)eTarget,
           (int)eTargetKind,
           sTargetID);
    }

    #endregion

  }


  #endregion
}
