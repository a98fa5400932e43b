/*
 * A ListBox subclass used as the header, which wraps each header item in a
 * SiCMasterDetailControlHeaderItem. When a container is prepared, the item becomes its Content and
 * a StylePattern is chosen from the interface the item implements. When a container is cleared,
 * its typed DataContext is set to null. As in the master control, the typed DataContext is copied
 * into the inherited FrameworkElement.DataContext on every change.
 */
#region

using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using FenraNo.Automation;

#endregion

namespace FenraNo.CustomControls
{
    public class SiCMasterDetailControlHeader : ListBox
    {
        #region DependencyProperties

        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof (SiIMasterDetailControlHeader), typeof (SiCMasterDetailControlHeader),
                                        new FrameworkPropertyMetadata(null, DataContextPropertyChanged));

        #endregion

        #region Public Properties

        [Category("Evvovik")]
        [Browsable(true)]
        [Description(
            "Gibt zurück oder setzt den DataContext, der vorzugsweise fürs Binding verwendet wird."
            )]
        public SiIMasterDetailControlHeader DataContext
        {
            get { return (SiIMasterDetailControlHeader) GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        /// <summary>
        /// The ListBox-typed reference makes DataContext resolve to FrameworkElement.DataContext
        /// rather than to the hiding typed property. A null value is written there as a local null,
        /// which blocks inheritance from the parent.
        /// </summary>
        private static void DataContextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as SiCMasterDetailControlHeader; // ist notwendig wegen der Zuweisung an die DependencyProperty 

            var control = sender as ListBox; // die Vererbte-Property

            if (element != null && control != null)
            {
                // Prozeduraler Aufruf der Property.
                control.DataContext = element.DataContext;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// A null context leaves DataContext unset, so the inherited context still comes from the
        /// parent.
        /// </summary>
        public SiCMasterDetailControlHeader() : this(null)
        {
        }

        public SiCMasterDetailControlHeader(SiIMasterDetailControlHeader masterDetailControlHeaderContext)
        {
            if (masterDetailControlHeaderContext != null)
            {
                DataContext = masterDetailControlHeaderContext;
            }
        }

        static SiCMasterDetailControlHeader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SiCMasterDetailControlHeader), new FrameworkPropertyMetadata(typeof (SiCMasterDetailControlHeader)));
        }

        #endregion

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SiCMasterDetailControlHeaderItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that already are header item controls are shown directly instead of being
            // wrapped.
            return item is SiCMasterDetailControlHeaderItem;
        }

        /// <summary>
        /// Apart from the base call, this method resets only the typed DataContext and does not
        /// touch StylePattern.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            var itemControl = element as SiCMasterDetailControlHeaderItem;

            if (itemControl != null)
            {
                itemControl.DataContext = null;
            }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var itemControl = element as SiCMasterDetailControlHeaderItem;
            var itemContext = item as SiIMasterDetailControlHeaderItem;

            // The item goes into Content, not into the typed DataContext, so the item is what the
            // container's content presentation shows.
            if (itemControl != null && itemContext != null)
            {
                // Der Typ muss folgende Regeln  erfüllen: vari1 > vari2 > vari3...
                itemControl.Content = itemContext;

                // The checks run in this order, and the first match wins. For example, an item
                // that implements both the button and the toggle-button interfaces gets Button. An
                // item that matches none of the three leaves StylePattern unchanged.
                if (item is SiIMasterDetailControlHeaderItemButton)
                {
                    itemControl.StylePattern = SiEMasterDetailControlHeaderItemStylePattern.Button;
                }
                else if (item is SiIMasterDetailControlHeaderItemToggleButton)
                {
                    itemControl.StylePattern = SiEMasterDetailControlHeaderItemStylePattern.ToggleButton;
                }
                else if (item is SiIMasterDetailControlHeaderItemTextBox)
                {
                    itemControl.StylePattern = SiEMasterDetailControlHeaderItemStylePattern.TextBox;
                }
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new SiCMasterDetailControlHeaderAutomationPeer(this);
        }
    }
}
