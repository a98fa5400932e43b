/*
 * Serializable base for wizard item state: the message action posted on click plus enabled,
 * selected, visible and highlight flags. The parameterless constructor, or passing false, leaves
 * every field at its type default, so the nullable flags stay null; passing true fills the usual
 * defaults.
 */
using System;

namespace VelleVan.Consts
{
  #region CAPI_SCENES_WIZARD SUPPORTTING

  [Serializable()]
  public class SiSItemInfoBase
  {
    ////////////////////////////////////////////////////////////////////////////
    public SiSItemInfoBase()
    {
    }
    ////////////////////////////////////////////////////////////////////////////
    public SiSItemInfoBase(bool initWithDefaults)
    {
      if(initWithDefaults)
      {
        eMsgAction = SiEMessageAction.eMA_Create;
        isEnabled = true;
        isSelected = false;
        isVisible = true;
        m_bHighlight = true;
      }
    }

    ////////////////////////////////////////////////////////////////////////////
    public SiEMessageAction eMsgAction;                       // MsgAction to post when clicked, eMA_Ignore if none
    /// <summary>
    /// DefaultValue is metadata only and does not assign the field; only the true constructor sets
    /// it.
    /// </summary>
    [System.ComponentModel.DefaultValue(true)]
    public Nullable<Boolean> isVisible;
    [System.ComponentModel.DefaultValue(true)]
    public Nullable<Boolean> isEnabled;
    public Nullable<Boolean> isSelected;
    public Boolean m_bHighlight;

    ////////////////////////////////////////////////////////////////////////////
    public override String ToString()
    {
      // Null flags format as empty text; after the defaulting constructor this gives "eMA_Create,
      // Enabled=True, Selected=False, Visible=True".
      return String.Format( "{0}, Enabled={1}, Selected={2}, Visible={3}", eMsgAction, isEnabled, isSelected, isVisible );
    }
  }
  #endregion //CAPI_SCENES_WIZARD SUPPORTTING
}
