using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Banner ToggleButton.
    /// </summary>
    [TemplateVisualState(Name = TemplateStateNameExpanded, GroupName = TemplateStateGroup)]
    [TemplateVisualState(Name = TemplateStateNameCollapsed, GroupName = TemplateStateGroup)]
    public class SiCBannerToggleButton : SiCToggleButton
    {
        //Templateereignisse
        private const string TemplateStateNameExpanded = "STATE_Expanded";
        /// <summary>
        /// These names must match the visual state names in the template exactly; GoToState quietly
        /// does nothing when a state is not found.
        /// </summary>
        private const string TemplateStateNameCollapsed = "STATE_Collapsed";
        private const string TemplateStateGroup = "GROUP_BannerState";
       

        /// <summary>
        /// DependencyProperty
        /// Zeigt an ob der Banner im ausgeklappten oder eingeklappten Zustand ist
        /// </summary>
        public static readonly DependencyProperty IsBannerExpandedProperty = DependencyProperty.Register("IsBannerExpanded", typeof(bool), typeof(SiCBannerToggleButton), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(IsBannerExpandedChanged)));

        /// <summary>
        /// Gibt zurück oder setzt einen Wert der es ermöglicht den Button als Banner zu expandieren True oder
        /// zu collapsen False.
        /// </summary>
        [Browsable(true), Category("Evvovik"),
        Description("Gibt zurück oder setzt einen Wert der es ermöglicht den Button als Banner zu expandieren True oder zu collapsen False.")]
        public bool IsBannerExpanded
        {
            get { return (bool)GetValue(IsBannerExpandedProperty); }
            // Private setter: only hover, the first click and a change of check state may expand
            // or collapse the banner, so a caller cannot hold it open.
            private set { SetValue(IsBannerExpandedProperty, value); }           
        }

        /// <summary>
        /// Runs on every real change of IsBannerExpanded, keeping the visual state in step with the
        /// property; setting the same value again does not call it.
        /// </summary>
        private static void IsBannerExpandedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SiCBannerToggleButton sbtn = sender as SiCBannerToggleButton;
            if (sbtn != null)
            {
                sbtn.UpdateStates();
            }
        }


        /// <summary>
        /// DependencyProperty
        /// Inhalt der als Fähnchen angezeigt werden soll.
        /// </summary>
        public static readonly DependencyProperty FlagContentProperty = DependencyProperty.Register("FlagContent", typeof(object), typeof(SiCBannerToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt den visuellen Inhalt des Fähnchens bei einem Banner.
        /// Wird nur verwendet, wenn StylePattern auf Banner steht.
        /// </summary>
        [Description("Gibt zurück oder setzt den visuellen Inhalt des Fähnchens bei einem Banner. Wird nur verwendet, wenn StylePattern auf Banner steht."), Category("Evvovik"), Browsable(true)]
        public object FlagContent
        {
            get { return (object)GetValue(FlagContentProperty); }
            set { SetValue(FlagContentProperty, value); }
        }
        

        /// <summary>
        /// DependencyProperty
        /// Geometry die als Fähnchen angezeigt werden soll.
        /// </summary>
        public static readonly DependencyProperty FlagContentGeometryProperty = DependencyProperty.Register("FlagContentGeometry", typeof(Geometry), typeof(SiCBannerToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll.
        /// Diese Geometry wird nur angezeigt wenn die Property FlagContent leer ist.
        /// Wird nur verwendet, wenn StylePattern auf Banner steht.
        /// </summary>
        [Category("Evvovik"), Browsable(true),
        Description("Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll. Diese Geometry wird nur angezeigt wenn die Property FlagContent leer ist. Wird nur verwendet, wenn StylePattern auf Banner steht.")]
        public Geometry FlagContentGeometry
        {
            get { return (Geometry)GetValue(FlagContentGeometryProperty); }
            set { SetValue(FlagContentGeometryProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Breite der Geometry die als Flat-Optik dargestellt werden soll.
        /// </summary>
        public static readonly DependencyProperty FlagContentGeometryWidthProperty = DependencyProperty.Register("FlagContentGeometryWidth", typeof(double), typeof(SiCBannerToggleButton), new FrameworkPropertyMetadata((double)15));

        /// <summary>
        /// Gibt zurück oder setzt die entsprechende Breite für die FlagContentGeometry. Wird nur verwendet,
        /// wenn StylePattern auf Banner steht.
        /// </summary>
        [Category("Evvovik"), Browsable(true),
        Description("Gibt zurück oder setzt die entsprechende Breite für die FlagContentGeometry. Wird nur verwendet, wenn StylePattern auf Banner steht.")]
        public double FlagContentGeometryWidth
        {
            get { return (double)GetValue(FlagContentGeometryWidthProperty); }
            set { SetValue(FlagContentGeometryWidthProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Höhe der Geometry die als Flat-Optik dargestellt werden soll.
        /// </summary>
        public static readonly DependencyProperty FlagContentGeometryHeightProperty = DependencyProperty.Register("FlagContentGeometryHeight", typeof(double), typeof(SiCBannerToggleButton), new FrameworkPropertyMetadata((double)15));

        /// <summary>
        /// Gibt zurück oder setzt die entsprechende Höhe für die FlagContentGeometry. Wird nur verwendet, wenn
        /// StylePattern auf Banner steht.
        /// </summary>
        [Category("Evvovik"), Browsable(true),
        Description("Gibt zurück oder setzt die entsprechende Höhe für die FlagContentGeometry. Wird nur verwendet, wenn StylePattern auf Banner steht.")]
        public double FlagContentGeometryHeight
        {
            get { return (double)GetValue(FlagContentGeometryHeightProperty); }
            set { SetValue(FlagContentGeometryHeightProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Alternativer Content, wenn der ToggleButton CheckedState hat.
        /// </summary>
        public static readonly DependencyProperty CheckedFlagContentProperty = DependencyProperty.Register("CheckedFlagContent", typeof(object), typeof(SiCBannerToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt den visuellen Inhalt des Fähnchens bei einem Banner.
        /// Wird nur verwendet, wenn StylePattern auf Banner steht. Wird nur verwendet, wenn StylePattern auf Banner steht.
        /// </summary>
        [Category("Evvovik"), Browsable(true), Description("Gibt zurück oder setzt den visuellen Inhalt des Fähnchens bei einem Banner. Wird nur verwendet, wenn StylePattern auf Banner steht. Wird nur verwendet, wenn StylePattern auf Banner steht.")]
        public object CheckedFlagContent
        {
            get { return (object)GetValue(CheckedFlagContentProperty); }
            set { SetValue(CheckedFlagContentProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Alternative Geometry, wenn der ToggleButton CheckedState hat.
        /// </summary>
        public static readonly DependencyProperty CheckedFlagContentGeometryProperty = DependencyProperty.Register("CheckedFlagContentGeometry", typeof(Geometry), typeof(SiCBannerToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll.
        /// Diese Geometry wird nur angezeigt wenn die Property CheckedFlagContent leer ist.
        /// Wird nur verwendet, wenn StylePattern auf Banner steht.
        /// </summary>
        [Description("Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll. Diese Geometry wird nur angezeigt wenn die Property CheckedFlagContent leer ist. Wird nur verwendet, wenn StylePattern auf Banner steht."),
        Category("Evvovik"), Browsable(true)]
        public Geometry CheckedFlagContentGeometry
        {
            get { return (Geometry)GetValue(CheckedFlagContentGeometryProperty); }
            set { SetValue(CheckedFlagContentGeometryProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Alternative Breite für die CheckedFlagContentGeometry.
        /// </summary>
        public static readonly DependencyProperty CheckedFlagContentGeometryWidthProperty = DependencyProperty.Register("CheckedFlagContentGeometryWidth", typeof(double), typeof(SiCBannerToggleButton), new FrameworkPropertyMetadata((double)15));

        /// <summary>
        /// Gibt zurück oder setzt die entsprechende Breite für die CheckedFlagContentGeometry. Wird nur verwendet,
        /// wenn StylePattern auf Banner steht.
        /// </summary>
        [Description("Gibt zurück oder setzt die entsprechende Breite für die CheckedFlagContentGeometry. Wird nur verwendet, wenn StylePattern auf Banner steht."),
        Category("Evvovik"), Browsable(true)]
        public double CheckedFlagContentGeometryWidth
        {
            get { return (double)GetValue(CheckedFlagContentGeometryWidthProperty); }
            set { SetValue(CheckedFlagContentGeometryWidthProperty, value); }
        }


        /// <summary>
        /// DependencyProperty        
        /// Alternative Höhe für die CheckedFlagContentGeometry.
        /// </summary>
        public static readonly DependencyProperty CheckedFlagContentGeometryHeightProperty = DependencyProperty.Register("CheckedFlagContentGeometryHeight", typeof(double), typeof(SiCBannerToggleButton), new FrameworkPropertyMetadata((double)15));

        /// <summary>
        /// Gibt zurück oder setzt die entsprechende Höhe für die CheckedFlagContentGeometry. Wird nur verwendet,
        /// wenn StylePattern auf Banner steht.
        /// </summary>
        [Browsable(true), Category("Evvovik"),
        Description("Gibt zurück oder setzt die entsprechende Höhe für die CheckedFlagContentGeometry. Wird nur verwendet, wenn StylePattern auf Banner steht.")]
        public double CheckedFlagContentGeometryHeight
        {
            get { return (double)GetValue(CheckedFlagContentGeometryHeightProperty); }
            set { SetValue(CheckedFlagContentGeometryHeightProperty, value); }
        }
       
        

        public SiCBannerToggleButton()
        {         
        }


        /// <summary>
        /// Gives the banner its own style key, so its theme style with the expanded and collapsed
        /// states is used instead of the SiCToggleButton style.
        /// </summary>
        static SiCBannerToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCBannerToggleButton), new FrameworkPropertyMetadata(typeof(SiCBannerToggleButton)));
        }


        /// <summary>
        /// Both transitions are animated (the true argument). Before a template is applied there
        /// are no states to go to, which is why OnApplyTemplate calls this again.
        /// </summary>
        private void UpdateStates()
        {
            if (IsBannerExpanded == true)
            {
                VisualStateManager.GoToState(this, TemplateStateNameExpanded, true);
            }
            else
            {
                VisualStateManager.GoToState(this, TemplateStateNameCollapsed, true);
            }
        }       


        /// <summary>
        /// Wenn der SiCBannerToggleButton expanded ist und auf checked gesetzt wird, dann soll der Banner colapsed werden
        /// </summary>
        private void CheckedStateChanged()
        {
            // Called after both Checked and Unchecked, so any change of state folds the banner
            // back in, even while the mouse is still over it.
            if (this.IsBannerExpanded == true)
            {
                this.IsBannerExpanded = false;
            }
        }
        

        /// <summary>
        /// Two-step click: the first click on a collapsed banner only unfolds the flag, and only a
        /// click on an already expanded banner changes IsChecked. Because hover already expands the
        /// banner, a mouse click normally toggles at once, while keyboard or automation invoking
        /// without hover needs two invocations.
        /// </summary>
        protected override void OnToggle()
        {
            // With AutoToggle false neither step happens, so the banner never expands from a click
            // either.
            if (this.AutoToggle == true)
            {
                if (this.IsBannerExpanded == false)
                {
                    // base.OnToggle is skipped here, so this click leaves IsChecked unchanged.
                    this.IsBannerExpanded = true;
                }
                else
                {
                    base.OnToggle();
                }
            }
        }
        

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            // The base call runs first so the Unchecked event is raised before the banner
            // collapses.
            base.OnUnchecked(e);
            CheckedStateChanged();
        }


        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            CheckedStateChanged();
        }


        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Hovering unfolds the flag, which makes the next click toggle directly.
            this.IsBannerExpanded = true;
        }


        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving always collapses, even when the banner was never toggled.
            this.IsBannerExpanded = false;
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Applies the current expanded or collapsed state to the fresh template without
            // waiting for the next property change.
            UpdateStates();
        }

    }    
}
