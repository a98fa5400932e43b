/*
 * Extends Window with Alt+F4 control. When a close happens while Alt+F4 is held and
 * AllowClosingWithAltF4 is false, the close is cancelled, and the main window is closed instead if
 * ClosesMainWindowOnAltF4 is set. Any other close moves focus to the owner. Key presses are marked
 * handled while Alt alone is held, unless SiCKeyboardManager reports a shortcut-indicator key
 * pressed.
 */
using FenraNo.CoreControls;
using FenraNo.Manager;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace FenraNo.CustomControls
{
    public class SiCWindow : Window
    {
        #region Properties

        /// <summary>
        /// Defaults to false and is consulted only when an Alt+F4 close has been blocked.
        /// </summary>
        public static readonly DependencyProperty ClosesMainWindowOnAltF4Property = DependencyProperty.Register("ClosesMainWindowOnAltF4", typeof(bool), typeof(SiCWindow), new FrameworkPropertyMetadata(false));
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der festlegt, ob das Hauptfenster über Alt F4 geschlossen werden darf. Der Default ist false.")]
        public bool ClosesMainWindowOnAltF4
        {
            get { return (bool)GetValue(ClosesMainWindowOnAltF4Property); }
            set { SetValue(ClosesMainWindowOnAltF4Property, value); }
        }

        public static readonly DependencyProperty AllowClosingWithAltF4Property = DependencyProperty.Register("AllowClosingWithAltF4", typeof(bool), typeof(SiCWindow), new FrameworkPropertyMetadata(true));
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der festlegt, ob das Fenster über Alt F4 geschlossen werden darf. Der Default ist true.")]
        public bool AllowClosingWithAltF4
        {
            get { return (bool)GetValue(AllowClosingWithAltF4Property); }
            set { SetValue(AllowClosingWithAltF4Property, value); }
        }

        /// <summary>
        /// Set to true on every closing attempt.
        /// </summary>
        public static readonly DependencyProperty HasBeenClosedProperty = DependencyProperty.Register("HasBeenClosed", typeof(bool), typeof(SiCWindow), new FrameworkPropertyMetadata(false));
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob das Fenster bereits geöffnet und wieder geschlossen wurde.")]
        public bool HasBeenClosed
        {
            get { return (bool)GetValue(HasBeenClosedProperty); }
            set { SetValue(HasBeenClosedProperty, value); }
        }

        #endregion

        #region Constructor
        public SiCWindow()
            : base()
        {

        }

        static SiCWindow()
        {
        }


        #endregion

        #region Overrides

        protected override void OnClosing(CancelEventArgs e)
        {
            // Set before base and before the cancel decision, so it stays true even when this or
            // another handler cancels the close.
            HasBeenClosed = true;
            base.OnClosing(e);

            // Reads live keyboard state at closing time and needs Alt as the only modifier, so
            // Ctrl+Alt+F4 does not count as a blocked close.
            if ((Keyboard.IsKeyDown(Key.F4) && Keyboard.Modifiers == ModifierKeys.Alt) && (!AllowClosingWithAltF4))
            {
                e.Cancel = true;

                if (ClosesMainWindowOnAltF4)
                {
                    // The blocked window stays open and the application's main window is closed
                    // instead.
                    Application.Current.MainWindow.Close();
                }
            }
            else
            {
                // Any close that is not blocked hands focus back to the owner window.
                if (Owner != null)
                    Owner.Focus();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Runs after base handling; while Alt is the only modifier and no shortcut-indicator
            // trigger key is reported pressed, the key event is marked handled.
            if (Keyboard.Modifiers == ModifierKeys.Alt && !SiCKeyboardManager.IsAnyKeyPressed(null, SiCKeyboardManager.ShortcutIndicatorTriggerKeys))
                e.Handled = true;
        }

        #endregion
    }
}
