/*
 * Provides an attached property whose change callback adds each newly set GroupStyle to the
 * ItemsControl's GroupStyle collection. Setting three different styles in turn leaves all three in
 * the collection, while the property itself only holds the last one.
 */
using System;
namespace FenraNo.CustomControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;

	/// <summary>
	/// Stellt ein Service für die ItemsControl-Klasse dar.
	/// </summary>
    public class SiCItemsControlService
    {
		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> AppendGroupStyle.
		/// </summary>
        public static readonly DependencyProperty AppendGroupStyleProperty =
            DependencyProperty.RegisterAttached("AppendGroupStyle", typeof(GroupStyle), typeof(SiCItemsControlService),
                new PropertyMetadata(AppendGroupStyleChanged));

        [Category("Evvovik")]
        [Description("Gibt den zuletzte gesetzten GroupeStyle zurück. Diese Property sollte nicht verwendet werden. Es geht hier ausschließlich um das Hinzufügen von GroupStyles.")]
        [AttachedPropertyBrowsableForType(typeof(ItemsControl))]
        public static GroupStyle GetAppendGroupStyle(ItemsControl obj)
        {
            return (GroupStyle)obj.GetValue(AppendGroupStyleProperty);
        }

        public static void SetAppendGroupStyle(ItemsControl obj, GroupStyle value)
        {
            obj.SetValue(AppendGroupStyleProperty, value);
        }

        /// <summary>
        /// Setting null adds nothing and removes nothing. Setting the same instance again raises no
        /// callback, so it is not added twice.
        /// </summary>
        private static void AppendGroupStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ItemsControl ic = sender as ItemsControl;
            if (ic == null)
            {
                throw new InvalidOperationException("Can only add GroupStyle to ItemsControl");
            }
            GroupStyle gs = args.NewValue as GroupStyle;
            if (gs != null)
            {
                ic.GroupStyle.Add(gs);
            }
        }
    }
}
