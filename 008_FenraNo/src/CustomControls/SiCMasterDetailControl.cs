/*
 * A ListBox subclass that shows master items in SiCMasterDetailControlItem containers and looks up
 * a header part and a content expander in its template. Its typed DataContext is copied into the
 * inherited FrameworkElement.DataContext on every change, so the template and the item containers
 * see the same context object. Each item that is not already a SiCMasterDetailControlItem is
 * wrapped in a new one. A container gets its item as typed DataContext when the item implements
 * SiIMasterDetailControlItem, and that DataContext is set to null when the container is cleared.
 * SetFocusSwitch acts as a push button: setting it to true focuses the control, and the property
 * then resets itself to false.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using FenraNo.Automation;

#endregion

namespace FenraNo.CustomControls
{
    #region TemplateParts

    [TemplatePart(Name = TemplatePartNameHeader, Type = typeof(SiCMasterDetailControlHeader))]
    [TemplatePart(Name = TemplatePartNameContentExpander, Type = typeof(Expander))]

    #endregion
    public class SiCMasterDetailControl : ListBox
    {
        #region TemplateParts Names

        /// <summary>
        /// These names must match the element names in the control template. A mismatch leaves
        /// Header or ContentExpander null rather than throwing.
        /// </summary>
        private const string TemplatePartNameHeader = "PART_Header";
        private const string TemplatePartNameContentExpander = "PART_ContentExpander";

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Registers a separate dependency property named DataContext, owned by this type and typed
        /// as SiIMasterDetailControl. It does not replace FrameworkElement.DataContext;
        /// DataContextPropertyChanged copies its value into that property.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof (SiIMasterDetailControl), typeof (SiCMasterDetailControl),
                                        new FrameworkPropertyMetadata(null, DataContextPropertyChanged));

        /// <summary>
        /// There is no change callback, so the control's code only stores this value.
        /// </summary>
        public static readonly DependencyProperty HeaderItemsSourceProperty =
            DependencyProperty.Register("HeaderItemsSource", typeof (IEnumerable), typeof (SiCMasterDetailControl));

        public static readonly DependencyProperty IsCollapsibleProperty =
            DependencyProperty.Register("IsCollapsible", typeof (bool), typeof (SiCMasterDetailControl),
                                        new FrameworkPropertyMetadata(true));

        /// <summary>
        /// It binds two-way by default, so the automatic reset to false travels back to a bound
        /// source, and that source can set it to true again later.
        /// </summary>
        public static readonly DependencyProperty SetFocusSwitchProperty =
            DependencyProperty.Register("SetFocusSwitch", typeof (bool), typeof (SiCMasterDetailControl),
                                        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SetFocusSwitchPropertyChanged));

        #endregion

        #region Properties

        internal SiCMasterDetailControlHeader Header { get; private set; }
        internal Expander ContentExpander { get; private set; }

        #endregion

        #region Public Properties

        [Category("Evvovik")]
        [Description(
            "Gibt zurück oder setzt den DataContext, der vorzugsweise fürs Binding verwendet wird."
            )]
        [Browsable(true)]
        public SiIMasterDetailControl DataContext
        {
            get { return (SiIMasterDetailControl) GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        /// <summary>
        /// The cast to ListBox is what makes the copy work. Through that static type, DataContext
        /// resolves to FrameworkElement.DataContext; through element it would resolve to the hiding
        /// typed property and set itself again. A null value is stored as a local null, which stops
        /// inheritance from the parent. Changes made directly to the inherited DataContext are not
        /// copied back.
        /// </summary>
        private static void DataContextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as SiCMasterDetailControl; // ist notwendig wegen der Zuweisung an die DependencyProperty 

            var control = sender as ListBox; // die Vererbte-Property

            if (element != null && control != null)
            {
                // Prozeduraler Aufruf der Property.
                control.DataContext = element.DataContext;
            }
        }

        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Gibt zurück oder setzt eine Liste mit Items für den Header. Diese werden an den SiCMasterDetailControlHeader weitergeleitet und daraus entsprechende SiCMasterDetailControlHeaderItem generiert.")]
        public IEnumerable HeaderItemsSource
        {
            get { return (IEnumerable) GetValue(HeaderItemsSourceProperty); }
            set { SetValue(HeaderItemsSourceProperty, value); }
        }

        [Description(
            "Gibt zurück oder setzt einen Wert, der angibt, ob dieses Control zugeklappt werden kann True oder nicht False." +
            "Es wird dann der entsprechende ExpandButton angezeigt True oder eben nicht False."
            )]
        [Category("Evvovik")]
        [Browsable(true)]
        public bool IsCollapsible
        {
            get { return (bool) GetValue(IsCollapsibleProperty); }
            set { SetValue(IsCollapsibleProperty, value); }
        }

        [Description(
            "Gibt zurück oder setzt einen Wert, der wie ein Tastschalter zu bedienen ist. " +
            "Ein Setzen der Property auf True bewirkt die Ausführung der Funktion Focus."
            )]
        [Category("Evvovik")]
        [Browsable(true)]
        public bool SetFocusSwitch
        {
            get { return (bool) GetValue(SetFocusSwitchProperty); }
            set { SetValue(SetFocusSwitchProperty, value); }
        }

        /// <summary>
        /// Only a change to true has an effect. The control takes keyboard focus, and a queued call
        /// then sets the property back to false.
        /// </summary>
        private static void SetFocusSwitchPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as SiCMasterDetailControl;

            if (element != null && args.NewValue != null)
            {
                var switchValue = (bool) args.NewValue;
                if (switchValue)
                {
                    element.Focus();
                    // The reset is queued so that the current change notification finishes first.
                    // SetCurrentValue keeps an existing two-way binding in place instead of
                    // replacing it with a local value, and the reset to false passes through this
                    // callback without doing anything.
                    element.Dispatcher.BeginInvoke(new Action(() => { element.SetCurrentValue(SetFocusSwitchProperty, false); }), DispatcherPriority.Send);
                }
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Passing null skips the assignment, so DataContext keeps inheriting from the parent.
        /// </summary>
        public SiCMasterDetailControl() : this(null)
        {
        }

        public SiCMasterDetailControl(SiIMasterDetailControl masterDetailControlContext)
        {
            if (masterDetailControlContext != null)
            {
                DataContext = masterDetailControlContext;
            }
        }

        /// <summary>
        /// Makes WPF use a default style keyed by this type instead of the ListBox style. If no
        /// such style exists, the control has no template.
        /// </summary>
        static SiCMasterDetailControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SiCMasterDetailControl), new FrameworkPropertyMetadata(typeof (SiCMasterDetailControl)));
        }

        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as casts give null when a part is missing or has another type, so any code that
            // uses Header or ContentExpander must allow for null. Both are looked up again every
            // time a template is applied.
            Header = GetTemplateChild(TemplatePartNameHeader) as SiCMasterDetailControlHeader;
            ContentExpander = GetTemplateChild(TemplatePartNameContentExpander) as Expander;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Called only for items that are not their own container, so each plain data item gets
            // a new wrapper.
            return new SiCMasterDetailControlItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is SiCMasterDetailControlItem;
        }

        /// <summary>
        /// Setting the typed DataContext to null also sets the inherited one to null through the
        /// callback, provided it held a value. This way a released container no longer refers to
        /// its old item.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            var masterEditorItem = element as SiCMasterDetailControlItem;

            if (masterEditorItem != null)
            {
                masterEditorItem.DataContext = null;
            }
        }

        /// <summary>
        /// The base preparation runs first. After that, only items that implement
        /// SiIMasterDetailControlItem are assigned to the container's typed DataContext; other
        /// items keep whatever the base set up.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var masterEditorItem = element as SiCMasterDetailControlItem;
            var masterEditorItemContext = item as SiIMasterDetailControlItem;

            if (masterEditorItem != null && masterEditorItemContext != null)
            {
                masterEditorItem.DataContext = masterEditorItemContext;
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new SiCMasterDetailControlAutomationPeer(this);
        }
    }
}
