#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

#endregion

namespace FenraNo.CustomControls
{
    #region

    
    /// <summary>
    ///     Stellt ein einfaches Standard-CompositeControl im SiControls zur Verfügung.
    /// </summary>
    [TemplatePart(Name = "PART_Master", Type = typeof (SiCMasterDetailControl))]
    [TemplatePart(Name = "PART_Detail", Type = typeof (SiCMasterDetailControl))]
    [TemplatePart(Name = "PART_DetailContent", Type = typeof (Control))]
    public class SiCMasterDetailEditor : Control
    {
        #region Felder

        ///<summary>
        /// Private Variable 
        ///</summary>
        private SiCMasterDetailControl _masterControl;

        ///<summary>
        /// Private Variable 
        ///</summary>
        private SiCMasterDetailControl _detailControl;

        ///<summary>
        /// Private Variable 
        ///</summary>
        private Control _detailViewboxContent;

        /// <summary>
        ///     DataContextProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register(
                "DataContext"
                , typeof (SiIMasterDetailEditor)
                , typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(null, DataContextPropertyChanged));

        /// <summary>
        ///     TitleProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                "Title"
                , typeof (String)
                , typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        ///     IsApplyForAllEnabledProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty IsApplyForAllEnabledProperty =
            DependencyProperty.Register(
                "IsApplyForAllEnabled"
                , typeof (bool)
                , typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(false));

        /// <summary>
        ///     IsApplyForAllCheckedProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty IsApplyForAllCheckedProperty =
            DependencyProperty.Register(
                    "IsApplyForAllChecked"
                    , typeof (bool)
                    , typeof (SiCMasterDetailEditor)
                    , new FrameworkPropertyMetadata(false));

        /// <summary>
        ///     IsApplyForAllVisibleProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty IsApplyForAllVisibleProperty =
            DependencyProperty.Register("IsApplyForAllVisible", typeof (bool), typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(false));

        /// <summary>
        ///     ApplyForAllCommandProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty ApplyForAllCommandProperty = DependencyProperty.Register(
            "ApplyForAllCommand"
            , typeof (ICommand)
            , typeof (SiCMasterDetailEditor)
            , new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     IsMasterCollapsibleProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty IsMasterCollapsibleProperty =
            DependencyProperty.Register("IsMasterCollapsible", typeof (bool), typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(true));

        /// <summary>
        ///     IsDetailCollapsibleProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty IsDetailCollapsibleProperty =
            DependencyProperty.Register("IsDetailCollapsible", typeof (bool), typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(true));

        /// <summary>
        ///     ShowMastersProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty ShowMastersProperty =
            DependencyProperty.Register("ShowMasters", typeof (bool), typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(true));

        /// <summary>
        ///     ShowDetailsProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty ShowDetailsProperty =
            DependencyProperty.Register("ShowDetails", typeof (bool), typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(true));

        /// <summary>
        ///     CurrentMasterControlDataContextProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty CurrentMasterControlDataContextProperty =
            DependencyProperty.Register("CurrentMasterControlDataContext", typeof (object), typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     CurrentDetailControlDataContextProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty CurrentDetailControlDataContextProperty =
            DependencyProperty.Register("CurrentDetailControlDataContext", typeof (object), typeof (SiCMasterDetailEditor)
                , new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     MasterItemTemplateSelectorProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty MasterItemTemplateSelectorProperty =
            DependencyProperty.Register("MasterItemTemplateSelector", typeof (DataTemplateSelector),
                typeof (SiCMasterDetailEditor), new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     DetailItemTemplateSelectorProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty DetailItemTemplateSelectorProperty =
            DependencyProperty.Register("DetailItemTemplateSelector", typeof (DataTemplateSelector),
                typeof (SiCMasterDetailEditor), new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     DetailStyleResourceKeyProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty DetailStyleResourceKeyProperty =
            DependencyProperty.Register("DetailStyleResourceKey", typeof (ComponentResourceKey),
                typeof (SiCMasterDetailEditor), new FrameworkPropertyMetadata(null, DetailStyleResourceKeyPropertyChanged));

        /// <summary>
        ///     PreviewKeyDownCommandProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty PreviewKeyDownCommandProperty = DependencyProperty.Register(
            "PreviewKeyDownCommand"
            , typeof (ICommand)
            , typeof (SiCMasterDetailEditor)
            , new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     SetFocusSwitchProperty bearbeiten.
        /// </summary>
        public static readonly DependencyProperty SetFocusSwitchProperty =
            DependencyProperty.Register("SetFocusSwitch", typeof(bool), typeof(SiCMasterDetailEditor),       
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SetFocusSwitchPropertyChanged));

        #endregion

        #region Properties

        /// <summary>
        ///     Gibt zurück oder setzt den DataContext, der vorzugsweise fürs Binding verwendet wird.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt den DataContext, der vorzugsweise fürs Binding verwendet wird.")]
        public SiIMasterDetailEditor DataContext
        {
            get { return (SiIMasterDetailEditor) GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt den angezeigten Titel des SiCMasterDetailEditors.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt den angezeigten Titel des SiCMasterDetailEditors.")]
        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        ///     Ob Apply Checkbox enabled ist 
        /// </summary>
        [Category("Evvovik")]
        [Description("Ob Apply Checkbox enabled ist ")]
        [Browsable(true)]
        public bool IsApplyForAllEnabled
        {
            get { return (bool) GetValue(IsApplyForAllEnabledProperty); }
            set { SetValue(IsApplyForAllEnabledProperty, value); }
        }

        /// <summary>
        ///     Ob Apply Checkbox checked ist 
        /// </summary>
        [Category("Evvovik")]
        [Description("Ob Apply Checkbox checked ist ")]
        [Browsable(true)]
        public bool IsApplyForAllChecked
        {
            get { return (bool) GetValue(IsApplyForAllCheckedProperty); }
            set { SetValue(IsApplyForAllCheckedProperty, value); }
        }

        /// <summary>
        ///     Ob Apply Checkbox sichtbar ist 
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Ob Apply Checkbox sichtbar ist ")]
        public bool IsApplyForAllVisible
        {
            get { return (bool) GetValue(IsApplyForAllVisibleProperty); }
            set { SetValue(IsApplyForAllVisibleProperty, value); }
        }

        /// <summary>
        ///     Command das gefeuert wird, sobald die Chckbox geklickt wird
        /// </summary>
        [Category("Evvovik")]
        [Description("Command das gefeuert wird, sobald die Chckbox geklickt wird")]
        [Browsable(true)]
        public ICommand ApplyForAllCommand
        {
            get { return (ICommand) GetValue(ApplyForAllCommandProperty); }
            set { SetValue(ApplyForAllCommandProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt einen Wert, der angibt, ob der Master zugeklappt werden kann True oder
        ///     nicht False.Es wird dann der entsprechende ExpandButton angezeigt True oder eben nicht False.
        /// </summary>
        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Gibt zurück oder setzt einen Wert, der angibt, ob der Master zugeklappt werden kann True oder nicht False.Es wird dann der entsprechende ExpandButton angezeigt True oder eben nicht False.")]
        public bool IsMasterCollapsible
        {
            get { return (bool) GetValue(IsMasterCollapsibleProperty); }
            set { SetValue(IsMasterCollapsibleProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt einen Wert, der angibt, ob der Detail zugeklappt werden kann True oder nicht False.Es wird
        ///     dann der entsprechende ExpandButton angezeigt True oder eben nicht False.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der angibt, ob der Detail zugeklappt werden kann True oder nicht False.Es wird dann der entsprechende ExpandButton angezeigt True oder eben nicht False.")]
        public bool IsDetailCollapsible
        {
            get { return (bool) GetValue(IsDetailCollapsibleProperty); }
            set { SetValue(IsDetailCollapsibleProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt einen Wert, der angibt, ob der Master angezeigt werden soll. Der Default ist true.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der angibt, ob der Master angezeigt werden soll. Der Default ist true.")]
        public bool ShowMasters
        {
            get { return (bool) GetValue(ShowMastersProperty); }
            set { SetValue(ShowMastersProperty, value); }
        }
        /// <summary>
        ///     Gibt zurück oder setzt einen Wert, der angibt, ob die Details angezeigt werden sollen. Der Default ist true.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der angibt, ob die Details angezeigt werden sollen. Der Default ist true.")]
        public bool ShowDetails
        {
            get { return (bool) GetValue(ShowDetailsProperty); }
            set { SetValue(ShowDetailsProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt den DataContext für den Master. 
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt den DataContext für den Master. ")]
        public object CurrentMasterControlDataContext
        {
            get { return GetValue(CurrentMasterControlDataContextProperty); }
            set { SetValue(CurrentMasterControlDataContextProperty, value); }
        }
        /// <summary>
        ///     Gibt zurück oder setzt den DataContext für den Detail. 
        /// </summary>
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt den DataContext für den Detail. ")]
        [Browsable(true)]
        public object CurrentDetailControlDataContext
        {
            get { return GetValue(CurrentDetailControlDataContextProperty); }
            set { SetValue(CurrentDetailControlDataContextProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt einen TemplateSelector für alle Master-Items.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen TemplateSelector für alle Master-Items.")]
        public DataTemplateSelector MasterItemTemplateSelector
        {
            get { return (DataTemplateSelector) GetValue(MasterItemTemplateSelectorProperty); }
            set { SetValue(MasterItemTemplateSelectorProperty, value); }
        }
        /// <summary>
        ///     Gibt zurück oder setzt einen TemplateSelector für alle Master-Items.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen TemplateSelector für alle Master-Items.")]
        public DataTemplateSelector DetailItemTemplateSelector
        {
            get { return (DataTemplateSelector) GetValue(DetailItemTemplateSelectorProperty); }
            set { SetValue(DetailItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt einen ComponentResourceKey für die Anzeige eine visuellen Repräsentation des
        ///     selektierten Detail-Elementes.
        /// </summary>
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen ComponentResourceKey für die Anzeige eine visuellen Repräsentation des selektierten Detail-Elementes.")]
        [Browsable(true)]
        public ComponentResourceKey DetailStyleResourceKey
        {
            get { return (ComponentResourceKey) GetValue(DetailStyleResourceKeyProperty); }
            set { SetValue(DetailStyleResourceKeyProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt ein Command, dass gefeuert wird, sobald die Tastatur bedient wird.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt ein Command, dass gefeuert wird, sobald die Tastatur bedient wird.")]
        public ICommand PreviewKeyDownCommand
        {
            get { return (ICommand) GetValue(PreviewKeyDownCommandProperty); }
            set { SetValue(PreviewKeyDownCommandProperty, value); }
        }

        /// <summary>
        ///     Gibt zurück oder setzt einen Wert, der wie ein Tastschalter zu bedienen ist.
        ///     Ein Setzen der Property auf True bewirkt die Ausführung der Funktion Focus.
        /// </summary>
        [Browsable(true)]
        [Description("Gibt zurück oder setzt einen Wert, der wie ein Tastschalter zu bedienen ist. Ein Setzen der Property auf True bewirkt die Ausführung der Funktion Focus.")]
        [Category("Evvovik")]
        public bool SetFocusSwitch
        {
            get { return (bool) GetValue(SetFocusSwitchProperty); }
            set { SetValue(SetFocusSwitchProperty, value); }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Legt fest wie die DataContext Property reagiert
        /// </summary>
        private static void DataContextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // The typed DataContext value is copied into the control's own inherited DataContext.
            if (sender is SiCMasterDetailEditor)
            {
                var hikineListBox = (Control) sender;
                var hikineCasterDetailEditor = (SiCMasterDetailEditor) sender;
                hikineListBox.DataContext = hikineCasterDetailEditor.DataContext;
            }
        }
        
        private static void DetailStyleResourceKeyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // A null key is ignored, so clearing the key leaves the last applied style in place.
            // Before the template is applied, or without PART_DetailContent, there is no content
            // yet; OnApplyTemplate applies the key then.
            if (sender is SiCMasterDetailEditor && args.NewValue != null && ((SiCMasterDetailEditor)sender)._detailViewboxContent != null)
            {
                var hikineCasterDetailEditor = sender as SiCMasterDetailEditor;
                // The key is resolved from this control's resource scope upward. If
                // TryFindResource finds nothing, or finds something that is not a Style, the "as"
                // gives null and the content falls back to its default style.
                hikineCasterDetailEditor._detailViewboxContent.Style =
                    hikineCasterDetailEditor.TryFindResource(args.NewValue) as System.Windows.Style;
            }
        }
        
        private static void SetFocusSwitchPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as SiCMasterDetailEditor;

            if (element != null && args.NewValue != null)
            {
                // The cast cannot fail because the property is registered as bool, and a bool
                // property never holds null.
                var switchValue = (bool) args.NewValue;

                // Only a change to true acts. The reset to false also re-enters this handler, but
                // it does nothing, so there is no loop.
                if (switchValue)
                {
                    element.Focus();

                    // The reset is queued instead of done here so that this handler finishes
                    // first, and at Send, the highest dispatcher priority, so it runs before other
                    // queued work. Because the property binds two-way by default, the false is
                    // also pushed back to the bound source. The switch therefore acts like a push
                    // button: each later true is a real change again and raises this handler once
                    // more.
                    element.Dispatcher.BeginInvoke(new Action(() => element.SetCurrentValue(SetFocusSwitchProperty, false)),
                        DispatcherPriority.Send);
                }
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public SiCMasterDetailEditor()
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public SiCMasterDetailEditor(SiIMasterDetailEditor masterDetailEditorContext = null)
        {
            // A null argument sets no local value. DataContext can then still come from a style or
            // binding instead of being pinned to null.
            if( masterDetailEditorContext != null)
            {
                DataContext = masterDetailEditorContext;
            }

            // Only this constructor subscribes to Loaded. An editor built with the parameterless
            // constructor, which is the one XAML uses, does not take focus on load.
            Loaded += SiCMasterDetailEditor_Loaded;
        }

        private void SiCMasterDetailEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus can return false, for example when the control is not focusable or not
            // visible. That result is ignored.
            Focus();
        }

        /// <summary>
        ///     Statischer Konstruktor.
        /// </summary>
        static SiCMasterDetailEditor()
        {
            // Without this override the control would look up its base type's default style. With
            // it, the style keyed by this type in the theme dictionary supplies the template and
            // its PART_ elements.
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SiCMasterDetailEditor),
                new FrameworkPropertyMetadata(typeof (SiCMasterDetailEditor)));
        }

        /// <summary>
        ///     Löst signalisiert das erfolgte Überschreiben des Templates und holt alle notwendigen Controls.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call comes first so the template tree exists before the parts are looked
            // up.
            base.OnApplyTemplate();

            // The "as" casts give null when a part is missing or has another type. The fields then
            // stay null and no error is raised here. They are read again each time the template is
            // applied, so a new template replaces the references.
            _masterControl = GetTemplateChild("PART_Master") as SiCMasterDetailControl;
            _detailControl = GetTemplateChild("PART_Detail") as SiCMasterDetailControl;
            _detailViewboxContent = GetTemplateChild("PART_DetailContent") as Control;

            // A detail style key set before the template was applied takes effect now.
            if (_detailViewboxContent != null && DetailStyleResourceKey != null)
                _detailViewboxContent.Style = TryFindResource(DetailStyleResourceKey) as System.Windows.Style;
        }

       
        /// <summary>
        ///     Ruft eine Methode
        /// </summary>
        /// <param name="e">
        ///     Ein <see cref="KeyEventArgs" />-Objekt, das die Daten für das Ereignis
        ///     enthält.
        /// </param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The base handler runs before the command, and the event keeps tunnelling afterwards.
            // The command receives the KeyEventArgs itself as its parameter, so it can read the
            // key or set Handled to stop further processing.
            base.OnPreviewKeyDown(e);

            if (PreviewKeyDownCommand != null)
            {
                // CanExecute is asked with the same argument, so the command can decide per key
                // whether it runs. A null command skips the key entirely.
                if (PreviewKeyDownCommand.CanExecute(e))
                {
                    PreviewKeyDownCommand.Execute(e);
                }
            }
        }

        /// <summary>
        /// Erzeugt ein AutomationPeer mit dem es auf UI-Elemente zugreifen kann ohne diese zuzubrechen 
        /// </summary>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // The base peer is returned unchanged, so automation sees this control as a plain
            // Control.
            return base.OnCreateAutomationPeer();
        }

        #endregion
    }

    #endregion
}
