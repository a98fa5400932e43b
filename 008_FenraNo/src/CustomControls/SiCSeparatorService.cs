/*
 * Declares three attached properties for separators, none with a change callback, so they only
 * store values for templates or styles to read. IsFaded defaults to false, FadeFactor to 0.5 and
 * IsVisible to true. All three accept any FrameworkElement, not only Separator.
 */
namespace FenraNo.CustomControls
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

	/// <summary>
	/// Stellt ein Service für die Separator-Control dar.
	/// </summary>
    public static class SiCSeparatorService
    {
		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/>  IsFaded.
		/// </summary>
        public static readonly DependencyProperty IsFadedProperty =
            DependencyProperty.RegisterAttached("IsFaded", typeof(bool), typeof(SiCSeparatorService), new FrameworkPropertyMetadata(false));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [Category("Evvovik")]
        [Description("Gibt einen Wert zurück, der festlegt ob die Ränder des Separator ausgefaded werden.")]
        public static bool GetIsFaded(FrameworkElement obj)
        {
            // The cast is sound because the property is registered as bool with default false.
            return (bool)obj.GetValue(IsFadedProperty);
        }

        public static void SetIsFaded(FrameworkElement obj, bool value)
        {
            obj.SetValue(IsFadedProperty, value);
        }

		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> FadeFactor.
		/// </summary>
        public static readonly DependencyProperty FadeFactorProperty =
            DependencyProperty.RegisterAttached("FadeFactor", typeof(double), typeof(SiCSeparatorService), new FrameworkPropertyMetadata(0.5));

        /// <summary>
        /// No validation or coercion is registered, so values outside 0 to 1, negatives or NaN are
        /// stored exactly as given. Readers must clamp them themselves.
        /// </summary>
        [Description("Gibt einen Faktor von 0 - 1 in % zurück, der angibt zu wieviel Prozent an den Seiten gefadet werden soll. Default ist 0,5 --> 50%.")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [Category("Evvovik")]
        public static double GetFadeFactor(FrameworkElement obj)
        {
            return (double)obj.GetValue(FadeFactorProperty);
        }

        public static void SetFadeFactor(FrameworkElement obj, double value)
        {
            obj.SetValue(FadeFactorProperty, value);
        }

		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> IsVisible.
		/// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(SiCSeparatorService), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// This flag is separate from UIElement.Visibility; nothing in this class hides an element
        /// when it is false. Its default of true means separators count as visible unless set
        /// otherwise.
        /// </summary>
        [Category("Evvovik")]
        [Description("Gibt einen Wert zurück, der festlegt ob der Separator sichtbar ist.")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetIsVisible(FrameworkElement obj)
        {
            return (bool)obj.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(FrameworkElement obj, bool value)
        {
            obj.SetValue(IsVisibleProperty, value);
        }
    }
}
