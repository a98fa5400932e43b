/*
 * Declares two attached properties for FrameworkElement. PreventVisualEnabledStacking is a plain
 * flag with no callback, defaulting to false. AppendInputBindings has a callback that copies every
 * binding of a given InputBindingCollection into the element's own InputBindings, after clearing
 * the bindings the element already had.
 */
using System;
namespace FenraNo.CustomControls.ServiceElement
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

	/// <summary>
	/// Stellt ein Service für die <see cref="FrameworkElement"/>-Klasse dar.
	/// </summary>
    public static class SiCFrameworkElementService
    {
		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> PreventVisualEnabledStacking.
		/// </summary>
        public static readonly DependencyProperty PreventVisualEnabledStackingProperty =
            DependencyProperty.RegisterAttached("PreventVisualEnabledStacking", typeof(bool), typeof(SiCFrameworkElementService), new FrameworkPropertyMetadata(false));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [Category("Evvovik")]
        [Description("Gibt einen Wert zurück, der festlegt, ob der Enabled-State bei mehreren verschachtelten Controls einfach visuell sichtbar sein soll")]
        public static bool GetPreventVisualEnabledStacking(FrameworkElement obj)
        {
            return (bool)obj.GetValue(PreventVisualEnabledStackingProperty);
        }

        public static void SetPreventVisualEnabledStacking(FrameworkElement obj, bool value)
        {
            obj.SetValue(PreventVisualEnabledStackingProperty, value);
        }

		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> AppendInputBindings.
		/// </summary>
        public static readonly DependencyProperty AppendInputBindingsProperty =
            DependencyProperty.RegisterAttached("AppendInputBindings", typeof(InputBindingCollection), typeof(SiCFrameworkElementService),
                new PropertyMetadata(AppendInputBindingsPropertyChanged));

        [AttachedPropertyBrowsableForChildren]
        public static InputBindingCollection GetAppendInputBindings(FrameworkElement obj)
        {
            return (InputBindingCollection)obj.GetValue(AppendInputBindingsProperty);
        }

        public static void SetAppendInputBindings(FrameworkElement obj, InputBindingCollection value)
        {
            obj.SetValue(AppendInputBindingsProperty, value);
        }

        /// <summary>
        /// Runs only when the stored value changes, so assigning the same collection instance again
        /// copies nothing. A null or non-collection new value leaves the element's existing
        /// bindings untouched. Attaching to anything other than a FrameworkElement throws
        /// InvalidOperationException.
        /// </summary>
        private static void AppendInputBindingsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe == null)
            {
                throw new InvalidOperationException("Can only add InputBindingCollection to Frameworkelement");
            }
            InputBindingCollection ibc = args.NewValue as InputBindingCollection;
            if (ibc != null)
            {
                // Clearing first means bindings declared directly on the element are replaced, not
                // kept alongside the new ones.
                fe.InputBindings.Clear();
                fe.InputBindings.AddRange(ibc);
            }
        }
    }
}
