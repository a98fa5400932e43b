/*
 * A ListBoxItem that serves as the container for header items. It carries a typed DataContext,
 * which is copied into the inherited FrameworkElement.DataContext, and a StylePattern that
 * SiCMasterDetailControlHeader assigns when it prepares the container.
 */
#region

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace FenraNo.CustomControls
{
    public class SiCMasterDetailControlHeaderItem : ListBoxItem
    {
        #region DependencyProperties

        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof (SiIMasterDetailControlHeaderItem), typeof (SiCMasterDetailControlHeaderItem),
                                        new FrameworkPropertyMetadata(null, DataContextPropertyChanged));

        /// <summary>
        /// Defaults to Default. There is no callback, so the value is only stored for whatever
        /// binds to it.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty =
            DependencyProperty.Register("StylePattern", typeof (SiEMasterDetailControlHeaderItemStylePattern), typeof (SiCMasterDetailControlHeaderItem),
                                        new FrameworkPropertyMetadata(SiEMasterDetailControlHeaderItemStylePattern.Default));

        #endregion

        #region Public Properties

        [Description(
            "Gibt zurück oder setzt den DataContext, der vorzugsweise fürs Binding verwendet wird."
            )]
        [Category("Evvovik")]
        [Browsable(true)]
        public SiIMasterDetailControlHeaderItem DataContext
        {
            get { return (SiIMasterDetailControlHeaderItem) GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        /// <summary>
        /// Through the ListBoxItem-typed reference, DataContext resolves to
        /// FrameworkElement.DataContext. A null value is therefore written as a local null that
        /// blocks inheritance.
        /// </summary>
        private static void DataContextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as SiCMasterDetailControlHeaderItem; // ist notwendig wegen der Zuweisung an die DependencyProperty 

            var control = sender as ListBoxItem; // die Vererbte-Property

            if (element != null && control != null)
            {
                // Prozeduraler Aufruf der Property.
                control.DataContext = element.DataContext;
            }
        }

        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Gibt zurück oder setzt das visuelle Pattern welches dieser ToggleButton annehmen soll.")]
        public SiEMasterDetailControlHeaderItemStylePattern StylePattern
        {
            get { return (SiEMasterDetailControlHeaderItemStylePattern) GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// A null context leaves DataContext unset, so the inherited context still comes from the
        /// visual parent.
        /// </summary>
        public SiCMasterDetailControlHeaderItem() : this(null)
        {
        }

        public SiCMasterDetailControlHeaderItem(SiIMasterDetailControlHeaderItem dataContext)
        {
            if (dataContext != null)
            {
                DataContext = dataContext;
            }
        }

        /// <summary>
        /// Without this override, the container would use the default ListBoxItem style.
        /// </summary>
        static SiCMasterDetailControlHeaderItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SiCMasterDetailControlHeaderItem), new FrameworkPropertyMetadata(typeof (SiCMasterDetailControlHeaderItem)));
        }

        #endregion
    }
}
