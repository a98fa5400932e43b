/*
 * Builds a WPF dialog window entirely in code, with no markup. The title joins the product name
 * with the message type, the text wraps at 450, and the button row is chosen by ButtonTypes. Each
 * button's click handler records whether it was the first button and then closes the window, so a
 * caller shows the window and afterwards reads bButton1_Clicked.
 */
using System.Windows;
using System.Windows.Controls;
using CalriZa;

namespace SyreFen
{
    public enum MessageTypes
    {
        ErrorMessage,
        WarningMessage
    }

    public enum ButtonTypes
    {
        YesNo,
        Quit,
        YesQuit,
        OK
    }

    /// <summary>
    /// The installer's modal message box: the text, and one or two buttons. bButton1_Clicked tells
    /// whether the first button (Yes, Quit or OK) closed it.
    /// </summary>
    public class GenericMessageBox : Window
    {
        /// <summary>
        /// Starts false and becomes true only through the first button's click handler; closing the
        /// window any other way leaves it false.
        /// </summary>
        public bool bButton1_Clicked { get; private set; }

        public GenericMessageBox(string text, MessageTypes messageType, ButtonTypes buttonType, string product)
        {
            // Any message type other than ErrorMessage gets " - Warning".
            Title = product + (messageType == MessageTypes.ErrorMessage ? " - Error" : " - Warning");
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            // The default branch covers OK and any undefined ButtonTypes value, giving a single OK
            // button.
            switch (buttonType)
            {
                case ButtonTypes.YesNo:
                    buttons.Children.Add(NewButton("Yes", true));
                    buttons.Children.Add(NewButton("No", false));
                    break;
                case ButtonTypes.Quit:
                    buttons.Children.Add(NewButton("Quit", true));
                    break;
                case ButtonTypes.YesQuit:
                    buttons.Children.Add(NewButton("Yes", true));
                    buttons.Children.Add(NewButton("Quit", false));
                    break;
                default:
                    buttons.Children.Add(NewButton("OK", true));
                    break;
            }
            StackPanel panel = new StackPanel { Margin = new Thickness(15) };
            panel.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, MaxWidth = 450, Margin = new Thickness(0, 0, 0, 15) });
            panel.Children.Add(buttons);
            Content = panel;
        }

        private Button NewButton(string tag, bool first)
        {
            // The tag ("Yes", "No", "Quit" or "OK") is passed to LanguageManager.ResolveText for
            // the caption.
            Button button = new Button { Content = LanguageManager.ResolveText(tag), MinWidth = 80, Margin = new Thickness(5, 0, 0, 0) };
            button.Click += (sender, e) =>
            {
                // Each lambda captures its own first argument. For YesNo, Yes stores true and No
                // stores false.
                bButton1_Clicked = first;
                Close();
            };
            return button;
        }
    }
}
