/*
 * Reads the Windows system metric for the maximum number of touch points through GetSystemMetrics
 * in user32. Whether it exceeds zero becomes the default of an inheritable IsTouchable property,
 * so touch-capable machines get larger hit areas without any markup.
 */
namespace FenraNo.CustomControls
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

	/// <summary>
	/// Stellt ein Service für Touch-Anzeigen dar.
	/// </summary>
    public static class SiCTouchService
    {
        [DllImport("user32.dll", EntryPoint = "GetSystemMetrics", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Index passed to GetSystemMetrics; it returns 0 when no touch input is available.
        /// </summary>
        private const int SM_MAXIMUMTOUCHES = 95;

        /// <summary>
        /// Evaluated once per process during type initialization, so a touch device attached later
        /// does not change the default.
        /// </summary>
        private static readonly bool isTouchAttached = GetSystemMetrics(SM_MAXIMUMTOUCHES) > 0;

        /// <summary>
        /// Inherits lets a value set on a container flow down to every descendant that does not set
        /// its own.
        /// </summary>
        public static readonly DependencyProperty IsTouchableProperty = DependencyProperty.RegisterAttached(
            "IsTouchable",
            typeof(bool),
            typeof(SiCTouchService),
            new FrameworkPropertyMetadata(isTouchAttached, FrameworkPropertyMetadataOptions.Inherits));

        [Category("Evvovik")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [Description("Gibt einen Wert zurück, der festlegt, ob das jeweilige Element einen größeren Interaktionsbereich für Touch-Displays haben soll.")]
        public static bool GetIsTouchable(FrameworkElement obj)
        {
            return (bool)obj.GetValue(IsTouchableProperty);
        }

        public static void SetIsTouchable(FrameworkElement obj, bool value)
        {
            obj.SetValue(IsTouchableProperty, value);
        }
    }
}
