using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WPFControlModifications
{
    /// <summary>
    /// The drop-down list of a ComboBox takes the system window colour, whatever the window's
    /// theme. After Initialize every ComboBox that loads paints its drop-down with DropDownBackground.
    /// </summary>
    public static class ComboBoxFix
    {
        private static bool initialized;

        public static Brush DropDownBackground { get; set; }

        public static void Initialize()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            EventManager.RegisterClassHandler(typeof(ComboBox), FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, e) =>
            {
                if (DropDownBackground != null)
                {
                    ((ComboBox)sender).Resources[SystemColors.WindowBrushKey] = DropDownBackground;
                }
            }));
        }
    }
}
