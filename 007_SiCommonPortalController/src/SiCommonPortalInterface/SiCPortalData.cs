using System;

namespace SiCommonPortalInterface
{
  /// <summary>
  /// The host's environment handed to every portal client.
  /// </summary>
  public class SiCPortalEnvironmentData
  {
  }

  /// <summary>
  /// The date and time (UTC) the date/time service answered, and the client that asked.
  /// </summary>
  public class SiCPortalDateTimeData
  {
    public string portalClientID;
    public DateTime dateTimeUTC;
  }

  /// <summary>
  /// A message box a portal client asks for; the answer is written into eResult of this object.
  /// </summary>
  public class SiSPortalMessageBoxData
  {
    public enum EPortalMessageBoxType
    {
      OKONLY_ICONEXCLAMATION,
      OKONLY_ICONERROR,
      OKCANCEL,
      YESNO,
      YESNO_ICONQUESTION,
      YESNOCANCEL,

      PM_BOX_YESNO = YESNO,
    }

    public enum EPortalMessageBoxResult
    {
      OK,
      Cancel,
      Yes,
      No,

      PM_YES = Yes,
      PM_NO = No,
    }

    public EPortalMessageBoxType eType;
    public EPortalMessageBoxResult eResult;
    public string sText;
    public string sCaption;
  }

  public class SiCPortalWorkIndicatorMsgData
  {
    public SiEPortalWorkIndicatorEvent eEvent;
    public string sDescShort;
  }

  /// <summary>
  /// A step menu entry a portal client adds, updates or clears; unset (null) values are left as
  /// they are.
  /// </summary>
  public class SiCPortalStepMenuItem
  {
    public SiEPortalStepMenuItemAction DoAction { get; set; }
    public SiEPortalStepMenuItemFunction Type { get; set; }
    public object Data { get; set; }
    public string Text { get; set; }
    public string OkText { get; set; }
    public string CancelText { get; set; }
    public object ImageBrush { get; set; }
    public string Group { get; set; }
    public bool? IsSelectable { get; set; }
    public bool? IsStatebarVisible { get; set; }
    public bool? IsEnabled { get; set; }
    public bool? IsOptional { get; set; }
    public bool? IsSelected { get; set; }
    public bool? IsDone { get; set; }
    public bool? IsVisible { get; set; }
    public bool? IsConfirmVisible { get; set; }
    public bool? IsConfirmOkEnabled { get; set; }
    public bool? IsConfirmCancelEnabled { get; set; }
    public SiEPortalStepMenuItemFunction? OkCommand { get; set; }
    public SiEPortalStepMenuItemFunction? CancelCommand { get; set; }
  }

  /// <summary>
  /// The user logged in to the portal; two logins are equal when they name the same user.
  /// </summary>
  public class SiCPortalUserLoginData
  {
    public string UserName { get; set; }

    public override bool Equals(object obj)
    {
      SiCPortalUserLoginData other = obj as SiCPortalUserLoginData;
      return other != null && string.Equals(UserName, other.UserName);
    }

    public override int GetHashCode()
    {
      return UserName == null ? 0 : UserName.GetHashCode();
    }
  }

  public class SiCPortalCaseInfoData
  {
    public string Ordernumber;
  }
}

namespace SiCommonPortalInterface.PortalOrder
{
  /// <summary>
  /// An order the CAD client creates and sends.
  /// </summary>
  public class SiCPortalOrder
  {
  }
}

namespace SiCommonPortalInterface.PortalReceiveOrder
{
  /// <summary>
  /// An order the lab receives; m_eOrderRequest tells whether its 3D model can be previewed.
  /// </summary>
  public class SiCPortalReceiveOrder
  {
    public SiEPortal3DModelStatus m_eOrderRequest;
  }
}

// Named by the controller's using directives; they hold no types.
namespace SiCommonPortalInterface.PortalOpenOrder { }
namespace SiCommonPortalInterface.PortalCheckIn { }
namespace SiCommonPortalInterface.Portal3DModel { }
