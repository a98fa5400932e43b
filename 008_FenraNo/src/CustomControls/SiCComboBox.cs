/*
 * Extends ComboBox with hover-driven opening and closing, a popup placement that can flip around
 * the target, an optional blur tied to the owning window, and a way to re-push SelectedItem to its
 * binding source when the current item is clicked again. OnApplyTemplate fetches the popup and
 * toggle-button parts, wires their mouse events and, when blurring is on, links the popup to the
 * window's effect-layer id. Opening the drop-down records the selection and hooks the selected
 * container's mouse-up. Closing unhooks it, restores the window child's clipping and, if the same
 * item was clicked, updates the binding source.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using PritaTia.Behavior;
using FenraNo.Helpers;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Both named parts are optional: each feature that needs one is skipped when GetTemplateChild
    /// does not return it.
    /// </summary>
    [TemplatePart(Name = TemplatePartNamePopup, Type = typeof(Popup))]
    [TemplatePart(Name = TemplatePartNameToggleButton, Type = typeof(ToggleButton))]
    public class SiCComboBox : ComboBox
    {
        #region Template-Parts

        private const string TemplatePartNamePopup = "PART_Popup";
        private const string TemplatePartNameToggleButton = "PART_ToggleButton";

        #endregion

        #region Attached-Properties

        /// <summary>
        /// Registered as attached and inheriting, so a value set on the combo box flows down to its
        /// items and other descendants.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty;
        /// <summary>
        /// Gibt das visuelle Pattern, welches diese SiCComboBox annehmen soll, zurück.
        /// </summary>
        /// <returns>Gibt die zugewiesenen EStylePatternComboBox zurück.</returns>
        /// <param name="obj">Das Objekt.</param>
        [AttachedPropertyBrowsableForType(typeof(SiCComboBoxItem))]
        [Category("Evvovik")]
        [Description("Gibt das visuelle Pattern, welches diese SiCComboBox annehmen soll, zurück.")]
        [AttachedPropertyBrowsableForType(typeof(SiCComboBox))]
        public static SiEStylePatternComboBox GetStylePattern(DependencyObject obj)
        {
            return (SiEStylePatternComboBox)obj.GetValue(StylePatternProperty);
        }

        public static void SetStylePattern(DependencyObject obj, SiEStylePatternComboBox value)
        {
            obj.SetValue(StylePatternProperty, value);
        }

        public static readonly DependencyProperty IsFadedProperty;
        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der festlegt ob die Ränder des Separator ausgefaded werden.
        /// Der Default ist false.
        /// </summary>
        [Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt ob die Ränder des Separator ausgefaded werden. Der Default ist false."), Browsable(true)]
        public bool IsFaded
        {
            get { return (bool)GetValue(IsFadedProperty); }
            set { SetValue(IsFadedProperty, value); }
        }

        public static readonly DependencyProperty IsBlurringEnabledProperty;
        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der festlegt ob das Blurring für das Popup-Fenster aktiviert ist.
        /// Der Default ist true.
        /// </summary>
        [Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt ob das Blurring für das Popup-Fenster aktiviert ist. Der Default ist true."), Browsable(true)]
        public bool IsBlurringEnabled
        {
            get { return (bool)GetValue(IsBlurringEnabledProperty); }
            set { SetValue(IsBlurringEnabledProperty, value); }
        }

        /// <summary>
        /// There is no change callback, so the value takes effect only as containers are prepared
        /// in PrepareContainerForItemOverride.
        /// </summary>
        public static readonly DependencyProperty ForwardItemAsDataContextProperty;
        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der festlegt, ob generierte SiCComboBoxItem-Instanzen
        /// das zugrunde liegende Item als DataContext bekommen.
        /// Der Default ist false.
        /// </summary>
        [Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt, ob generierte SiCComboBoxItem-Instanzen das zugrunde liegende Item als DataContext bekommen. Der Default ist false."), Browsable(true)]
        public bool ForwardItemAsDataContext
        {
            get { return (bool)GetValue(ForwardItemAsDataContextProperty); }
            set { SetValue(ForwardItemAsDataContextProperty, value); }
        }

        /// <summary>
        /// Read by both MouseLeave handlers; the drop-down closes only once the pointer is over
        /// neither the popup nor the toggle button.
        /// </summary>
        public static readonly DependencyProperty AutoClosePopupProperty;
        /// <summary>
        /// Boolean der angibt, ob das Popup beim MouseLeave automatisch geschlossen wird.
        /// </summary>
        [Category("Evvovik"), Description("Boolean der angibt, ob das Popup beim MouseLeave automatisch geschlossen wird."), Browsable(true)]
        public bool AutoClosePopup
        {
            get { return (bool)GetValue(AutoClosePopupProperty); }
            set { SetValue(AutoClosePopupProperty, value); }
        }

        public static readonly DependencyProperty AutoOpenOnToggleButtonMouseEnterProperty;
        /// <summary>
        /// Boolean der angibt, ob das Popup beim MouseEnter auf dem ToggleButton automatisch geoeffnet wird.. 
        /// </summary>
        [Category("Evvovik"), Description("Boolean der angibt, ob das Popup beim MouseEnter auf dem ToggleButton automatisch geoeffnet wird.."), Browsable(true)]
        public bool AutoOpenOnToggleButtonMouseEnter
        {
            get { return (bool)GetValue(AutoOpenOnToggleButtonMouseEnterProperty); }
            set { SetValue(AutoOpenOnToggleButtonMouseEnterProperty, value); }
        }

        public static readonly DependencyProperty IsChangedProperty;
        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der festlegt ob die ComboBox vom Benutzer geändert wurde.
        /// Der Default ist false.
        /// </summary>
        [Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt ob die ComboBox vom Benutzer geändert wurde. Der Default ist false."), Browsable(true)]
        public bool IsChanged
        {
            get { return (bool)GetValue(IsChangedProperty); }
            set { SetValue(IsChangedProperty, value); }
        }

        /// <summary>
        /// Drives the reselection tracking in OnDropDownOpened and OnDropDownClosed; with it off,
        /// no mouse-up handler is attached.
        /// </summary>
        public static readonly DependencyProperty UpdateSelectedItemBindingOnReselectionProperty;
        /// <summary>
        /// Gibt zurück oder setzt, ob das Binding für die SelectedItem-Property aktualisiert werden soll,
        /// wenn das bereits selektierte Item erneut angeklickt wurde.
        /// </summary>
        [Category("Evvovik"), Description("Gibt zurück oder setzt, ob das Binding für die SelectedItem-Property aktualisiert werden soll, wenn das bereits selektierte Item erneut angeklickt wurde."), Browsable(true)]
        public bool UpdateSelectedItemBindingOnReselection
        {
            get { return (bool)GetValue(UpdateSelectedItemBindingOnReselectionProperty); }
            set { SetValue(UpdateSelectedItemBindingOnReselectionProperty, value); }
        }

        #endregion
        #region Attributes

        private Popup _currentPopup;
        private ToggleButton _currentToggleButton;
        /// <summary>
        /// Static, so every SiCComboBox shares one id, and each InitializeOwnerBlurID call
        /// overwrites it with its own window's id.
        /// </summary>
        private static string BlurId;
        /// <summary>
        /// ClipToBounds of the window's first visual child before InitializeOwnerBlurID forced it
        /// on; OnDropDownClosed puts it back.
        /// </summary>
        private bool _oldClipToBoundsCache;
        private Window _ownerCache;
        /// <summary>
        /// Selection at the moment the drop-down opened, compared on close to tell a reselection
        /// from a change.
        /// </summary>
        private object _selectedItemWhenDropDownOpened;
        /// <summary>
        /// Set by the mouse-up handler on the selected container and reset each time the drop-down
        /// opens.
        /// </summary>
        private bool _hasSelectedItemBeenClicked;
        /// <summary>
        /// Container that received the mouse-up handler, kept so OnDropDownClosed can detach it.
        /// </summary>
        private ComboBoxItem _selectedItemWithRegisteredEvents;

        #endregion

        static SiCComboBox()
        {
            StylePatternProperty = DependencyProperty.RegisterAttached("StylePattern",
                typeof(SiEStylePatternComboBox), typeof(SiCComboBox),
                    new FrameworkPropertyMetadata(SiEStylePatternComboBox.Default, FrameworkPropertyMetadataOptions.Inherits));

            IsFadedProperty = DependencyProperty.Register("IsFaded", typeof(bool), typeof(SiCComboBox),
                new FrameworkPropertyMetadata(false));

            IsBlurringEnabledProperty = DependencyProperty.Register("IsBlurringEnabled", typeof(bool), typeof(SiCComboBox),
                new FrameworkPropertyMetadata(true));

            ForwardItemAsDataContextProperty = DependencyProperty.Register("ForwardItemAsDataContext", typeof(bool), typeof(SiCComboBox),
                new FrameworkPropertyMetadata(false));

            AutoClosePopupProperty = DependencyProperty.Register("AutoClosePopup", typeof(bool), typeof(SiCComboBox),
                new FrameworkPropertyMetadata(false));

            AutoOpenOnToggleButtonMouseEnterProperty = DependencyProperty.Register("AutoOpenOnToggleButtonMouseEnter", typeof(bool), typeof(SiCComboBox),
                new FrameworkPropertyMetadata(false));

            IsChangedProperty = DependencyProperty.Register("IsChanged", typeof(bool), typeof(SiCComboBox),
                new FrameworkPropertyMetadata(false));

            UpdateSelectedItemBindingOnReselectionProperty = DependencyProperty.Register("UpdateSelectedItemBindingOnReselection", typeof(bool), typeof(SiCComboBox),
                new FrameworkPropertyMetadata(false));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCComboBox), new FrameworkPropertyMetadata(typeof(SiCComboBox)));
            // Gives the shared id a value before any instance has found a window.
            BlurId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Links the popup's content to the owning window's effect layer through the window's
        /// EffectLayerSourceIDProperty. The first combo box to find that value empty or whitespace
        /// writes a fresh GUID there, and later ones in the same window adopt it, so all of them
        /// end up with the same id. The popup child then gets that id as its EffectSourcesProperty.
        /// Nothing happens when blurring is disabled or no parent Window is found.
        /// </summary>
        private void InitializeOwnerBlurID()
        {
            if (IsBlurringEnabled)
            {
                _ownerCache = SiCVisualTreeTools.FindParent<Window>(this, false);
                if (_ownerCache != null)
                {
                    string remoteBlurId =
                        _ownerCache.GetValue(SiCEffectLayerManager.EffectLayerSourceIDProperty) as string;

                    FrameworkElement currentAdornerWindowChild = VisualTreeHelper.GetChild(_ownerCache, 0) as FrameworkElement;
                    if (currentAdornerWindowChild != null)
                    {
                        // Caches the old clipping before forcing it on, so OnDropDownClosed can
                        // restore it.
                        _oldClipToBoundsCache = currentAdornerWindowChild.ClipToBounds;
                        currentAdornerWindowChild.ClipToBounds = true;
                    }

                    if (string.IsNullOrWhiteSpace(remoteBlurId))
                    {
                        BlurId = Guid.NewGuid().ToString();
                        _ownerCache.SetValue(SiCEffectLayerManager.EffectLayerSourceIDProperty, BlurId);
                    }
                    else
                    {
                        BlurId = remoteBlurId;
                    }

                    // Without popup content the id is still stored on the window, but no presenter
                    // is linked.
                    if (_currentPopup != null && _currentPopup.Child != null)
                    {
                        _currentPopup.Child.SetValue(SiCManagedEffectLayerPresenter.EffectSourcesProperty, BlurId);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches itself as soon as containers exist, so it runs once per deferred registration;
        /// the selected item's container can only be looked up after generation.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
                RegisterForSelectedItemContainerMouseUp();
            }
        }

        /// <summary>
        /// If the selected item has no ComboBoxItem container, nothing is hooked, the click flag
        /// stays false and no source update happens on close.
        /// </summary>
        private void RegisterForSelectedItemContainerMouseUp()
        {
            ComboBoxItem selectedItemContainer = ItemContainerGenerator.ContainerFromItem(SelectedItem) as ComboBoxItem;
            if (selectedItemContainer != null)
            {
                selectedItemContainer.PreviewMouseUp += selectedItemContainer_PreviewMouseUp;
                _selectedItemWithRegisteredEvents = selectedItemContainer;
            }
        }

        /// <summary>
        /// PreviewMouseUp is a tunnelling event, so this flag is set before the item's own mouse-up
        /// handling runs.
        /// </summary>
        private void selectedItemContainer_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _hasSelectedItemBeenClicked = true;
        }

        /// <summary>
        /// Tracks only when UpdateSelectedItemBindingOnReselection is true. Containers may not
        /// exist yet on the first opening, so the hook is then deferred to
        /// ItemContainerGenerator.StatusChanged.
        /// </summary>
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);

            if (UpdateSelectedItemBindingOnReselection)
            {
                _selectedItemWhenDropDownOpened = SelectedItem;
                _hasSelectedItemBeenClicked = false;

                if (ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                    RegisterForSelectedItemContainerMouseUp();
                else
                    ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
            }
        }

        /// <summary>
        /// The handler is detached and the reselection test made before
        /// _selectedItemWhenDropDownOpened is cleared at the end; clearing it first would make
        /// every check compare against null.
        /// </summary>
        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            // _ownerCache is set only by InitializeOwnerBlurID and cleared at the end of this
            // method, so the clipping is restored on the first close after a template application
            // and not on later ones.
            if (_ownerCache != null)
            {
                FrameworkElement currentAdornerWindowChild = VisualTreeHelper.GetChild(_ownerCache, 0) as FrameworkElement;
                if (currentAdornerWindowChild != null)
                {
                    currentAdornerWindowChild.ClipToBounds = _oldClipToBoundsCache;
                }
            }

            if (_selectedItemWithRegisteredEvents != null)
                _selectedItemWithRegisteredEvents.PreviewMouseUp -= selectedItemContainer_PreviewMouseUp;

            // A click that changed the selection fails the equality test and needs no extra push,
            // because the binding already saw the change.
            if (UpdateSelectedItemBindingOnReselection && _hasSelectedItemBeenClicked && Equals(_selectedItemWhenDropDownOpened, SelectedItem))
            {
                // UpdateSource writes the unchanged SelectedItem back, so the source setter runs
                // even though the value is the same; nothing happens when SelectedItem is not
                // bound.
                BindingExpression bindingExpression = GetBindingExpression(SelectedItemProperty);
                if (bindingExpression != null)
                    bindingExpression.UpdateSource();
            }

            _selectedItemWhenDropDownOpened = null;
            _ownerCache = null;
        }

        /// <summary>
        /// Parts are looked up each time the template is applied, and blurring is set up here only
        /// when the popup has content and IsBlurringEnabled is true.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _currentPopup = GetTemplateChild(TemplatePartNamePopup) as Popup;
            if (_currentPopup != null)
            {
                _currentPopup.MouseLeave += CurrentPopup_MouseLeave;
                // The callback affects placement only when the popup's Placement is Custom.
                _currentPopup.CustomPopupPlacementCallback = Popup_CustomPlacement;
                if (_currentPopup.Child != null && IsBlurringEnabled)
                {
                    InitializeOwnerBlurID();
                }
            }

            _currentToggleButton = GetTemplateChild(TemplatePartNameToggleButton) as ToggleButton;
            if (_currentToggleButton != null)
            {
                _currentToggleButton.MouseLeave += CurrentToggleButton_MouseLeave;
                _currentToggleButton.MouseEnter += CurrentToggleButton_MouseEnter;
            }
        }

        /// <summary>
        /// Generated containers are SiCComboBoxItem so that type's default style applies; items
        /// that already are SiCComboBoxItem serve as their own containers.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SiCComboBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is SiCComboBoxItem);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // Sets the item as a local DataContext on the container, replacing the context it
            // would inherit from the combo box.
            if (element is SiCComboBoxItem && ForwardItemAsDataContext)
            {
                (element as SiCComboBoxItem).DataContext = item;
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return base.OnCreateAutomationPeer();
        }

        #region Event-routines

        private void CurrentPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            // The exact type check means a Popup subclass as sender does not match. The drop-down
            // stays open while the pointer is over the toggle button, so moving from the popup
            // back onto the toggle does not close it.
            if (AutoClosePopup && sender.GetType() == typeof(Popup) && _currentToggleButton != null && !_currentToggleButton.IsMouseOver)
            {
                // SetCurrentValue changes the value without replacing a binding or local value on
                // IsDropDownOpen.
                SetCurrentValue(ComboBox.IsDropDownOpenProperty, false);
            }
        }

        private void CurrentToggleButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (AutoClosePopup && sender.GetType() == typeof(ToggleButton) && _currentPopup != null && !_currentPopup.IsMouseOver)
            {
                SetCurrentValue(ComboBox.IsDropDownOpenProperty, false);
            }
        }

        private void CurrentToggleButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // Skips when already open, so entering the toggle again does not set the property a
            // second time.
            if (AutoOpenOnToggleButtonMouseEnter && sender.GetType() == typeof(ToggleButton) && !IsDropDownOpen)
            {
                SetCurrentValue(ComboBox.IsDropDownOpenProperty, true);
            }
        }

        /// <summary>
        /// Offers four positions relative to the target's top-left, which the popup tries in order.
        /// The first puts the popup's top-left at that corner. The second shifts it up so the
        /// bottoms align, the third shifts it left so the right edges align, and the fourth does
        /// both. Example: a 200 by 150 popup on a 100 by 30 target gives offsets (0,0), (0,-120),
        /// (-100,0) and (-100,-120).
        /// </summary>
        private CustomPopupPlacement[] Popup_CustomPlacement(Size popupSize, Size targetSize, Point target)
        {
            return new CustomPopupPlacement[] {
                    new CustomPopupPlacement(new Point(0, 0), PopupPrimaryAxis.Vertical),
                    new CustomPopupPlacement(new Point(0, -popupSize.Height + targetSize.Height), PopupPrimaryAxis.Vertical),
                    new CustomPopupPlacement(new Point(-popupSize.Width + targetSize.Width, 0), PopupPrimaryAxis.Horizontal),
                    new CustomPopupPlacement(new Point(-popupSize.Width + targetSize.Width, -popupSize.Height + targetSize.Height), PopupPrimaryAxis.Horizontal)};
        }
        #endregion
    }
    /// <summary>
    /// Overrides the default style key, so the theme style keyed to this type is used instead of
    /// the ComboBoxItem style.
    /// </summary>
    public class SiCComboBoxItem : ComboBoxItem
    {
        static SiCComboBoxItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCComboBoxItem), new FrameworkPropertyMetadata(typeof(SiCComboBoxItem)));
        }
    }
}
