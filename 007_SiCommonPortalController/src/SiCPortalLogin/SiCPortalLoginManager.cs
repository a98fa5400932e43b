using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenraNo.Manager;
using SiCommonPortalInterface;

namespace SiCommonPortalController.SiCPortalLogin
{
  /// <summary>
  /// The portal's own login, used by the step menu's login and logout entries: a dialog asks for the
  /// user, and a logout is passed to the controllers that listen.
  /// </summary>
  public class SiCPortalLoginManager
  {
    public static SiCPortalLoginManager Instance { get; } = new SiCPortalLoginManager();

    public bool LoggedIn { get; private set; }

    public SiCPortalUserLoginData UserLoginData { get; private set; }

    /// <summary>
    /// Raised by executeLogout when the portal clients are to be logged out too.
    /// </summary>
    public event Action LogoutExecuted;

    public void executeLogout(bool logoutClients)
    {
      LoggedIn = false;
      UserLoginData = null;
      if (logoutClients && LogoutExecuted != null)
        LogoutExecuted();
    }

    public Task showLoginDialog()
    {
      TextBox userName = new TextBox { Margin = new Thickness(8), MinWidth = 200 };
      Button okButton = new Button { Content = SiCLanguageManager.TranslateString("IDS_Portal_Login", "Login"), IsDefault = true, Margin = new Thickness(8) };
      Window dialog = new Window
      {
        Title = SiCLanguageManager.TranslateString("IDS_Portal_Login", "Login"),
        SizeToContent = SizeToContent.WidthAndHeight,
        WindowStartupLocation = WindowStartupLocation.CenterScreen,
        Content = new StackPanel { Children = { userName, okButton } }
      };
      okButton.Click += (sender, e) => dialog.DialogResult = true;
      if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(userName.Text))
      {
        UserLoginData = new SiCPortalUserLoginData { UserName = userName.Text };
        LoggedIn = true;
      }
      return Task.CompletedTask;
    }
  }
}
