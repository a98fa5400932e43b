/*
 * A ListBoxItem that serves as the container for master items. It adds a typed DataContext, which
 * is copied into the inherited FrameworkElement.DataContext, plus banner, notification and
 * selection layout properties. None of these extra properties has a change callback; they only
 * hold values for bindings and templates. Two overrides shape selection: a mouse press anywhere on
 * the item selects it during the tunneling phase, and every selection scrolls the item into view.
 */
#region

using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using FenraNo.Automation;

#endregion

namespace FenraNo.CustomControls
{
    public class SiCMasterDetailControlItem : ListBoxItem
    {
        #region DependencyProperties

        /// <summary>
        /// SiCMasterDetailControl sets this when it prepares the container and sets it to null when
        /// it clears the container.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof (SiIMasterDetailControlItem), typeof (SiCMasterDetailControlItem),
                                        new FrameworkPropertyMetadata(null, DataContextPropertyChanged));

        /// <summary>
        /// Defaults to NoNotification, and the value is only stored.
        /// </summary>
        public static readonly DependencyProperty NotificationProperty =
            DependencyProperty.Register("Notification", typeof(SiEMasterDetailControlItemNotification), typeof(SiCMasterDetailControlItem), 
                                        new FrameworkPropertyMetadata(SiEMasterDetailControlItemNotification.NoNotification));

        /// <summary>
        /// IsBannerVisible, IsBannerChecked and IsBannerEnabled each default to false.
        /// </summary>
        public static readonly DependencyProperty IsBannerVisibleProperty =
            DependencyProperty.Register("IsBannerVisible", typeof (bool), typeof (SiCMasterDetailControlItem),
                                        new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsBannerCheckedProperty =
            DependencyProperty.Register("IsBannerChecked", typeof (bool), typeof (SiCMasterDetailControlItem),
                                        new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsBannerEnabledProperty =
            DependencyProperty.Register("IsBannerEnabled", typeof (bool), typeof (SiCMasterDetailControlItem),
                                        new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Both banner descriptions default to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty BannerDescriptionProperty =
            DependencyProperty.Register("BannerDescription", typeof (string), typeof (SiCMasterDetailControlItem),
                                        new FrameworkPropertyMetadata(string.Empty));

        public static readonly DependencyProperty BannerCheckedDescriptionProperty =
            DependencyProperty.Register("BannerCheckedDescription", typeof (string), typeof (SiCMasterDetailControlItem),
                                        new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to Top, as does SelectionVerticalAlignment.
        /// </summary>
        public static readonly DependencyProperty BannerVerticalAlignmentProperty =
            DependencyProperty.Register("BannerVerticalAlignment", typeof (VerticalAlignment), typeof(SiCMasterDetailControlItem),
                                        new FrameworkPropertyMetadata(VerticalAlignment.Top));

        /// <summary>
        /// The four geometry properties are registered without metadata, so each defaults to null.
        /// The checked variants relate to IsBannerChecked by name only; nothing in this class
        /// switches between them.
        /// </summary>
        public static readonly DependencyProperty BannerGeometryProperty =
            DependencyProperty.Register("BannerGeometry", typeof (Geometry), typeof (SiCMasterDetailControlItem));

        public static readonly DependencyProperty BannerCheckedGeometryProperty =
            DependencyProperty.Register("BannerCheckedGeometry", typeof (Geometry), typeof (SiCMasterDetailControlItem));

        public static readonly DependencyProperty BannerFlagGeometryProperty =
            DependencyProperty.Register("BannerFlagGeometry", typeof (Geometry), typeof (SiCMasterDetailControlItem));

        public static readonly DependencyProperty BannerCheckedFlagGeometryProperty =
            DependencyProperty.Register("BannerCheckedFlagGeometry", typeof (Geometry), typeof (SiCMasterDetailControlItem));

        /// <summary>
        /// The field name has an extra Alignment, but the property is registered as
        /// SelectionVerticalAlignment. That registered name is the one the CLR wrapper below
        /// exposes.
        /// </summary>
        public static readonly DependencyProperty SelectionVerticalAlignmentAlignmentProperty =
            DependencyProperty.Register("SelectionVerticalAlignment", typeof (VerticalAlignment), typeof (SiCMasterDetailControlItem),
                                        new FrameworkPropertyMetadata(VerticalAlignment.Top));

        /// <summary>
        /// Registered without metadata, so its default is 0.0, the default value of double.
        /// </summary>
        public static readonly DependencyProperty SelectionHeightProperty =
            DependencyProperty.Register("SelectionHeight", typeof (double), typeof (SiCMasterDetailControlItem));

        #endregion

        #region Public Properties

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt den DataContext, der vorzugsweise fürs Binding verwendet wird.")]
        public SiIMasterDetailControlItem DataContext
        {
            get { return (SiIMasterDetailControlItem) GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        /// <summary>
        /// The value is written to FrameworkElement.DataContext through the ListBoxItem-typed
        /// reference; assigning through element would only set the typed property again. When the
        /// owning list clears the container, the typed value becomes null, and that arrives here as
        /// a local null on the inherited DataContext.
        /// </summary>
        private static void DataContextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as SiCMasterDetailControlItem; // ist notwendig wegen der Zuweisung an die DependencyProperty 

            var control = sender as ListBoxItem; // die Vererbte-Property

            if (element != null && control != null)
            {
                // Prozeduraler Aufruf der Property.
                control.DataContext = element.DataContext;
            }
        }

        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der die Notification dieses Items angibt.")]
        [Browsable(true)]
        public SiEMasterDetailControlItemNotification Notification
        {
            get { return (SiEMasterDetailControlItemNotification)GetValue(NotificationProperty); }
            set { SetValue(NotificationProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der angibt, ob das Banner angezeigt werden soll True oder nicht False.")]
        [Browsable(true)]
        public bool IsBannerVisible
        {
            get { return (bool) GetValue(IsBannerVisibleProperty); }
            set { SetValue(IsBannerVisibleProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der angibt, ob angezeigt das Banner gecheckt werden soll True oder nicht False.")]
        [Browsable(true)]
        public bool IsBannerChecked
        {
            get { return (bool) GetValue(IsBannerCheckedProperty); }
            set { SetValue(IsBannerCheckedProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der angibt, ob das Banner Enabled ist True oder disabled ist False.")]
        [Browsable(true)]
        public bool IsBannerEnabled
        {
            get { return (bool) GetValue(IsBannerEnabledProperty); }
            set { SetValue(IsBannerEnabledProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt die Beschreibung, die auf dem ausgefahrenen Banner steht.")]
        [Browsable(true)]
        public string BannerDescription
        {
            get { return (string) GetValue(BannerDescriptionProperty); }
            set { SetValue(BannerDescriptionProperty, value); }
        }
        
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt die Beschreibung, die auf dem ausgefahrenen gecheckten Banner steht.")]
        [Browsable(true)]
        public string BannerCheckedDescription
        {
            get { return (string) GetValue(BannerCheckedDescriptionProperty); }
            set { SetValue(BannerCheckedDescriptionProperty, value); }
        }

        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Gibt zurück oder setzt einen Wert, der die vertikale Ausrichtung des Banners bestimmt.")]
        public VerticalAlignment BannerVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(BannerVerticalAlignmentProperty); }
            set { SetValue(BannerVerticalAlignmentProperty, value); }
        }

        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Gibt zurück oder setzt die Geometry, die links neben dem Text angezeigt wird, wenn das Banner ausgefahren ist.")]
        public Geometry BannerGeometry
        {
            get { return (Geometry) GetValue(BannerGeometryProperty); }
            set { SetValue(BannerGeometryProperty, value); }
        }

        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Gibt zurück oder setzt die Geometry, die links neben dem Text angezeigt wird, wenn das checked Banner ausgefahren ist.")]
        public Geometry BannerCheckedGeometry
        {
            get { return (Geometry) GetValue(BannerCheckedGeometryProperty); }
            set { SetValue(BannerCheckedGeometryProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt die Geometry die angezeigt wird wenn das Banner nicht ausgefahren ist.")]
        [Browsable(true)]
        public Geometry BannerFlagGeometry
        {
            get { return (Geometry) GetValue(BannerFlagGeometryProperty); }
            set { SetValue(BannerFlagGeometryProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt die Geometry die angezeigt wird wenn das Banner nicht ausgefahren ist.")]
        [Browsable(true)]
        public Geometry BannerCheckedFlagGeometry
        {
            get { return (Geometry) GetValue(BannerCheckedFlagGeometryProperty); }
            set { SetValue(BannerCheckedFlagGeometryProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der die vertikale Ausrichtung des Selektion bestimmt.")]
        [Browsable(true)]
        public VerticalAlignment SelectionVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(SelectionVerticalAlignmentAlignmentProperty); }
            set { SetValue(SelectionVerticalAlignmentAlignmentProperty, value); }
        }

        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Gibt zurück oder setzt die Höhe der Selektion")]
        public double SelectionHeight
        {
            get { return (double) GetValue(SelectionHeightProperty); }
            set { SetValue(SelectionHeightProperty, value); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Chaining with null leaves both DataContexts unset until the owning list prepares the
        /// container.
        /// </summary>
        public SiCMasterDetailControlItem() : this(null)
        {
        }

        /// <summary>
        /// A non-null context is assigned through the typed property, so its callback also sets the
        /// inherited DataContext.
        /// </summary>
        public SiCMasterDetailControlItem(SiIMasterDetailControlItem masterEditorItemContext)
        {
            if (masterEditorItemContext != null)
            {
                DataContext = masterEditorItemContext;
            }
        }

        /// <summary>
        /// Makes WPF apply a style keyed by this type instead of the ListBoxItem style.
        /// </summary>
        static SiCMasterDetailControlItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SiCMasterDetailControlItem), new FrameworkPropertyMetadata(typeof (SiCMasterDetailControlItem)));
        }

        #endregion

        /// <summary>
        /// This runs in the tunneling phase, before child elements can handle the press and mark it
        /// handled. A click on interactive content inside the item therefore still selects the
        /// item. Any mouse button counts, and this handler only ever selects, never deselects.
        /// SetCurrentValue leaves any binding on IsSelected intact.
        /// </summary>
        protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            SetCurrentValue(IsSelectedProperty, true);
        }
        
        /// <summary>
        /// Runs whenever the item becomes selected, whether through the mouse handler above or any
        /// other change to IsSelected. BringIntoView then asks the nearest scrolling ancestor to
        /// show the item.
        /// </summary>
        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            BringIntoView();
        }
    }
}
