/*
 * Declares four attached properties, none with a change callback, that configure how an element is
 * dimmed when a SiCToolTip covers it. The dimming itself is done by code that reads them.
 * DimOnToolTip turns the behavior on and defaults to false. DimOpacity defaults to 0, fully
 * transparent. IsDimAnimated defaults to false, and DimAnimationDuration to 250.0.
 */
namespace FenraNo.CustomControls
{
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Stellt einen Service zum dimmen von <see cref="FrameworkElement"/>s durch <see cref="SiCToolTip"/> dar.
    /// </summary>
    public static class SiCToolTipService
    {
        /// <summary>
        /// Identifiziert die <see cref="System.Windows.DependencyProperty"/> DimAnimationDuration.
        /// </summary>
        public static readonly DependencyProperty DimAnimationDurationProperty =
            DependencyProperty.RegisterAttached("DimAnimationDuration", typeof(double), typeof(SiCToolTipService), new FrameworkPropertyMetadata(250.0d));

        /// <summary>
        /// The duration is a plain double, not a Duration or TimeSpan, so readers must convert it;
        /// 250.0 becomes a quarter second if read as milliseconds. No validation is registered, so
        /// zero or negative values are stored as given.
        /// </summary>
        [Category("Evvovik")]
        [Description("Gibt die Zeit in Millisekunden zurück, die für die Fade-Out Animation vorgesehen ist.")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetDimAnimationDuration(FrameworkElement obj)
        {
            return (double)obj.GetValue(DimAnimationDurationProperty);
        }

        public static void SetDimAnimationDuration(FrameworkElement obj, double value)
        {
            obj.SetValue(DimAnimationDurationProperty, value);
        }

        /// <summary>
        /// Identifiziert die <see cref="System.Windows.DependencyProperty"/> IsDimAnimated.
        /// </summary>
        public static readonly DependencyProperty IsDimAnimatedProperty =
            DependencyProperty.RegisterAttached("IsDimAnimated", typeof(bool), typeof(SiCToolTipService), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Defaults to false, so unless set the opacity change is applied without the duration
        /// above.
        /// </summary>
        [Category("Evvovik")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [Description("Gibt einen Wert zurück, der festlegt, ob das Dimmen animiert werden soll.")]
        public static bool GetIsDimAnimated(FrameworkElement obj)
        {
            return (bool)obj.GetValue(IsDimAnimatedProperty);
        }

        public static void SetIsDimAnimated(FrameworkElement obj, bool value)
        {
            obj.SetValue(IsDimAnimatedProperty, value);
        }

        /// <summary>
        /// Identifiziert die <see cref="System.Windows.DependencyProperty"/> DimOnToolTip.
        /// </summary>
        public static readonly DependencyProperty DimOnToolTipProperty =
            DependencyProperty.RegisterAttached("DimOnToolTip", typeof(bool), typeof(SiCToolTipService), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Defaults to false, so an element is left untouched by tooltips unless this is set. The
        /// other three properties only take effect through code that checks this flag.
        /// </summary>
        [Category("Evvovik")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [Description("Gibt einen Wert zurück, der festlegt, ob das entsprechende Control ausgeblendet werden soll falls es von einem SiCToolTip überlagert wird.")]
        public static bool GetDimOnToolTip(FrameworkElement obj)
        {
            return (bool)obj.GetValue(DimOnToolTipProperty);
        }

        public static void SetDimOnToolTip(FrameworkElement obj, bool value)
        {
            obj.SetValue(DimOnToolTipProperty, value);
        }

        /// <summary>
        /// Identifiziert die <see cref="System.Windows.DependencyProperty"/> DimOpacity.
        /// </summary>
        public static readonly DependencyProperty DimOpacityProperty =
            DependencyProperty.RegisterAttached("DimOpacity", typeof(double), typeof(SiCToolTipService), new FrameworkPropertyMetadata(0d));

        /// <summary>
        /// Opacity uses the 0 to 1 scale of UIElement.Opacity. With the default 0, a dimmed element
        /// disappears completely; 0.3 would leave it faintly visible. No coercion keeps values in
        /// range.
        /// </summary>
        [Description("Gibt die Opazität zurück, die gesetzt werden soll, wenn das entsprechende Control durch ein SiCToolTip überlagert wird.")]
        [Category("Evvovik")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetDimOpacity(FrameworkElement obj)
        {
            return (double)obj.GetValue(DimOpacityProperty);
        }

        public static void SetDimOpacity(FrameworkElement obj, double value)
        {
            obj.SetValue(DimOpacityProperty, value);
        }
    }
}
