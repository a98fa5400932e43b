using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
namespace FenraNo.CustomControls
{
    /// <summary>
    /// Abgeändertes Verhalten des normalen ToggleButtons.
    /// Es besteht die Möglichkeit den Button immer auf checked zu halten.
    /// </summary>
    public class SiCToggleButton : ToggleButton
    {
        /// <summary>
        /// DependencyProperty.
        /// Hidden den kompletten Inhalt des Controls.
        /// </summary>
        public static readonly DependencyProperty IsContentHiddenProperty = DependencyProperty.Register("IsContentHidden", typeof(bool), typeof(SiCToggleButton), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, mit dem der komplette Inhalt des Controls ausgeblendet werden kann.
        /// </summary>
        [Description("Gibt zurück oder setzt einen Wert, mit dem der komplette Inhalt des Controls ausgeblendet werden kann."),
        Browsable(true), Category("Evvovik")]
        public bool IsContentHidden
        {
            // Registered without a change callback, so any effect of this flag comes from the
            // control template rather than from code in this class.
            get { return (bool)GetValue(IsContentHiddenProperty); }
            set { SetValue(IsContentHiddenProperty, value); }
        }


        /// <summary>
        /// DependencyProperty.
        /// Gibt an ob der Text nach außerhalb des Controls dargestellt werden soll.
        /// </summary>
        public static readonly DependencyProperty IsContentTextOutsideProperty = DependencyProperty.Register("IsContentTextOutside", typeof(bool), typeof(SiCToggleButton), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, mit der festgelegt werden kann, ob der ContentText innerhalb 
        /// des Buttons oder außerhalb dargestellt wird.
        /// Wenn dieser außerhalb dargestellt wird, kann man trotzdem noch auf den Text klicken und den Button
        /// damit betätigen.
        /// </summary>
        [Description("Gibt zurück oder setzt einen Wert, mit der festgelegt werden kann, ob der ContentText innerhalb des Buttons oder außerhalb dargestellt wird.  Wenn dieser außerhalb dargestellt wird, kann man trotzdem noch auf den Text klicken und den Button damit betätigen."),
        Browsable(true), Category("Evvovik")]
        public bool IsContentTextOutside
        {
            // Like the other layout flags, this value is only read by the template; the class
            // itself never consults it.
            get { return (bool)GetValue(IsContentTextOutsideProperty); }
            set { SetValue(IsContentTextOutsideProperty, value); }
        }

        /// <summary>
        /// DependencyProperty
        /// Gibt an ob der OutsideContentText auf HitTests reagiert oder nicht
        /// </summary>
        public static readonly DependencyProperty IsOutsideContentHitTestVisibleProperty = DependencyProperty.Register("IsOutsideContentHitTestVisible", typeof(bool), typeof(SiCToggleButton), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der ContentText,
        /// sollte dieser außerhalb dargestellt werden, auf HitTests reagiert oder nicht
        /// </summary>
        [Browsable(true), Category("Evvovik"),
        Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der ContentText, sollte dieser außerhalb dargestellt werden, auf HitTests reagiert oder nicht.")]
        public bool IsOutsideContentHitTestVisible
        {
            // Defaults to true, so outside text can still be clicked to press the button unless
            // this is turned off.
            get { return (bool)GetValue(IsOutsideContentHitTestVisibleProperty); }
            set { SetValue(IsOutsideContentHitTestVisibleProperty, value); }
        }


        /// <summary>
        /// DependencyProperty.
        /// Gibt an ob der Content-Bereich quadratisch angezeigt werden soll. Ist dies der Fall wird die Height und Width auf den
        /// kleinste Wert von beidem gesetzt.
        /// </summary>
        public static readonly DependencyProperty IsContentQuadraticProperty = DependencyProperty.Register("IsContentQuadratic", typeof(bool), typeof(SiCToggleButton), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der Content-Bereich quadratisch angezeigt
        /// werden soll oder nicht.
        /// </summary>
        [Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der Content-Bereich quadratisch angezeigt werden soll oder nicht."), Browsable(true), Category("Evvovik")]
        public bool IsContentQuadratic
        {
            // Plain flag with no coercion here; any equal sizing of width and height must happen
            // in the template.
            get { return (bool)GetValue(IsContentQuadraticProperty); }
            set { SetValue(IsContentQuadraticProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Sperrt die automatische Toggle-Funktionalität durch Mausklick.
        /// </summary>
        public static readonly DependencyProperty AutoToggleProperty = DependencyProperty.Register("AutoToggle", typeof(bool), typeof(SiCToggleButton), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der die Toggle-Funktionalität sperrt (False) oder nicht (True)>.
        /// </summary>
        [Description("Gibt zurück oder setzt einen Wert, der die Toggle-Funktionalität sperrt (False) oder nicht (True)>."), Browsable(true), Category("Evvovik")]
        public bool AutoToggle
        {
            // Defaults to true, so a plain instance behaves like an ordinary ToggleButton until
            // this is switched off.
            get { return (bool)GetValue(AutoToggleProperty); }
            set { SetValue(AutoToggleProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty = DependencyProperty.Register("StylePattern", typeof(SiEStylePatternToggleButton), typeof(SiCToggleButton), new FrameworkPropertyMetadata(SiEStylePatternToggleButton.Default));

        /// <summary>
        /// Gibt zurück oder setzt das visuelle Pattern welches dieser ToggleButton annehmen soll.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt das visuelle Pattern welches dieser ToggleButton annehmen soll.")]
        public SiEStylePatternToggleButton StylePattern
        {
            // Defaults to SiEStylePatternToggleButton.Default; the value is only passed on to the
            // template.
            get { return (SiEStylePatternToggleButton)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }
        
              
        /// <summary>
        /// DependencyProperty
        /// Geometry die als Content angezeigt werden soll.
        /// </summary>
        public static readonly DependencyProperty ContentGeometryProperty = DependencyProperty.Register("ContentGeometry", typeof(Geometry), typeof(SiCToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll.
        /// Diese Geometry wird nur angezeigt wenn die Property Content leer ist.
        /// </summary>
        [Description("Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll. Diese Geometry wird nur angezeigt wenn die Property Content leer ist."),
        Category("Evvovik"), Browsable(true)]
        public Geometry ContentGeometry
        {
            // No default value, so the geometry is null until assigned.
            get { return (Geometry)GetValue(ContentGeometryProperty); }
            set { SetValue(ContentGeometryProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Breite der Geometry die als Flat-Optik dargestellt werden soll.
        /// </summary>
        public static readonly DependencyProperty ContentGeometryWidthProperty = DependencyProperty.Register("ContentGeometryWidth", typeof(double), typeof(SiCToggleButton), new FrameworkPropertyMetadata((double)15));

        /// <summary>
        /// Gibt zurück oder setzt die entsprechende Breite für die ContentGeometry.
        /// </summary>
        [Browsable(true), Category("Evvovik"),
        Description("Gibt zurück oder setzt die entsprechende Breite für die ContentGeometry.")]
        public double ContentGeometryWidth
        {
            // Both geometry sizes default to 15, so an icon is drawn 15 by 15 unless either value
            // is set.
            get { return (double)GetValue(ContentGeometryWidthProperty); }
            set { SetValue(ContentGeometryWidthProperty, value); }
        }
        

        /// <summary>
        /// DependencyProperty
        /// Höhe der Geometry die als Flat-Optik dargestellt werden soll.
        /// </summary>
        public static readonly DependencyProperty ContentGeometryHeightProperty = DependencyProperty.Register("ContentGeometryHeight", typeof(double), typeof(SiCToggleButton), new FrameworkPropertyMetadata((double)15));

        /// <summary>
        /// Gibt zurück oder setzt die entsprechende Höhe für die ContentGeometry.
        /// </summary>
        [Description("Gibt zurück oder setzt die entsprechende Höhe für die ContentGeometry."), Browsable(true), Category("Evvovik")]
        public double ContentGeometryHeight
        {
            get { return (double)GetValue(ContentGeometryHeightProperty); }
            set { SetValue(ContentGeometryHeightProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Text der im Content angezeigt werden soll.
        /// </summary>
        public static readonly DependencyProperty ContentTextProperty = DependencyProperty.Register("ContentText", typeof(string), typeof(SiCToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt einen Text, der neben der ContentGeometry dargestellt werden soll.
        /// Diese Geometry wird nur angezeigt wenn die Property Content leer ist.
        /// </summary>
        [Description("Gibt zurück oder setzt einen Text, der neben der ContentGeometry dargestellt werden soll.  Diese Geometry wird nur angezeigt wenn die Property Content leer ist. "),
        Browsable(true), Category("Evvovik")]
        public string ContentText
        {
            get { return (string)GetValue(ContentTextProperty); }
            set { SetValue(ContentTextProperty, value); }
        }
        

        /// <summary>
        /// DependencyProperty
        /// Alternativer Content, wenn der ToggleButton CheckedState hat.
        /// </summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyProperty.Register("CheckedContent", typeof(object), typeof(SiCToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt den visuellen Inhalt der angezeigt werden soll,
        /// wenn der SiCToggleButton gecheckt ist. Wenn der SiCToggleButton nicht gecheckt (unchecked) ist,
        /// dann wird der Inhalt aus der Property Content angezeigt.
        /// </summary>
        [Category("Evvovik"), Browsable(true), Description("Gibt zurück oder setzt den visuellen Inhalt der angezeigt werden soll, wenn der SiCToggleButton gecheckt ist. Wenn der SiCToggleButton nicht gecheckt (unchecked) ist, dann wird der Inhalt aus der Property Content angezeigt.")]
        public object CheckedContent
        {
            // No default, so CheckedContent is null unless assigned or filled by the template.
            get { return (object)GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Alternative Geometry, wenn der ToggleButton CheckedState hat.
        /// </summary>
        public static readonly DependencyProperty CheckedContentGeometryProperty = DependencyProperty.Register("CheckedContentGeometry", typeof(Geometry), typeof(SiCToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll.
        /// Diese Geometry wird nur angezeigt wenn die Property CheckedContent leer ist.
        /// </summary>
        [Description("Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll. Diese Geometry wird nur angezeigt wenn die Property CheckedContent leer ist."),
        Category("Evvovik"), Browsable(true)]
        public Geometry CheckedContentGeometry
        {
            get { return (Geometry)GetValue(CheckedContentGeometryProperty); }
            set { SetValue(CheckedContentGeometryProperty, value); }
        }
       

        /// <summary>
        /// DependencyProperty
        /// Alternative Breite für die CheckedContentGeometry.
        /// </summary>
        public static readonly DependencyProperty CheckedContentGeometryWidthProperty = DependencyProperty.Register("CheckedContentGeometryWidth", typeof(double), typeof(SiCToggleButton), new FrameworkPropertyMetadata((double)15));

        /// <summary>
        /// Gibt zurück oder setzt die entsprechende Breite für die CheckedContentGeometry.
        /// </summary>
        [Category("Evvovik"), Browsable(true),
        Description("Gibt zurück oder setzt die entsprechende Breite für die CheckedContentGeometry.")]
        public double CheckedContentGeometryWidth
        {
            // Defaults to 15, matching the unchecked geometry size, so switching state keeps the
            // icon size unless either value changes.
            get { return (double)GetValue(CheckedContentGeometryWidthProperty); }
            set { SetValue(CheckedContentGeometryWidthProperty, value); }
        }
        

        /// <summary>
        /// DependencyProperty        
        /// Alternative Höhe für die CheckedContentGeometry.
        /// </summary>
        public static readonly DependencyProperty CheckedContentGeometryHeightProperty = DependencyProperty.Register("CheckedContentGeometryHeight", typeof(double), typeof(SiCToggleButton), new FrameworkPropertyMetadata((double)15));

        /// <summary>
        /// Gibt zurück oder setzt die entsprechende Höhe für die CheckedContentGeometry.
        /// </summary>
        [Browsable(true), Category("Evvovik"),
        Description("Gibt zurück oder setzt die entsprechende Höhe für die CheckedContentGeometry.")]
        public double CheckedContentGeometryHeight
        {
            get { return (double)GetValue(CheckedContentGeometryHeightProperty); }
            set { SetValue(CheckedContentGeometryHeightProperty, value); }
        }
       

        /// <summary>
        /// DependencyProperty
        /// Alternativer Text, der neben der ContentGeometry dargestellt werden soll,
        /// wenn der ToggleButton CheckedState hat.
        /// </summary>
        public static readonly DependencyProperty CheckedContentTextProperty = DependencyProperty.Register("CheckedContentText", typeof(string), typeof(SiCToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt einen Text, der neben der CheckedContentGeometry dargestellt werden soll.
        /// Diese Geometry wird nur angezeigt wenn die Property CheckedContent leer ist.
        /// </summary> 
        [Description("Gibt zurück oder setzt einen Text, der neben der CheckedContentGeometry dargestellt werden soll.  Diese Geometry wird nur angezeigt wenn die Property CheckedContent leer ist. "),
        Category("Evvovik"), Browsable(true)]
        public string CheckedContentText
        {
            get { return (string)GetValue(CheckedContentTextProperty); }
            set { SetValue(CheckedContentTextProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Gibt an ob der CheckedContent im checkeden State mit dem Content beschrieben werden soll oder nicht.
        /// </summary>
        public static readonly DependencyProperty CheckedContentAsContentProperty = DependencyProperty.Register("CheckedContentAsContent", typeof(bool), typeof(SiCToggleButton), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der CheckedContent mit dem Content gleich
        /// gesetzt wird. Default ist false.
        /// </summary>
        [Category("Evvovik"), Browsable(true),
        Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der CheckedContent mit dem Content gleich gesetzt wird. Default ist false.")]
        public bool CheckedContentAsContent
        {
            // Defaults to false; the class does not copy Content into CheckedContent itself, so
            // honouring this flag is up to the template.
            get { return (bool)GetValue(CheckedContentAsContentProperty); }
            set { SetValue(CheckedContentAsContentProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Die Shortcut-Taste, die für diesen Control angezeigt wird
        /// </summary>
        public static readonly DependencyProperty ShortcutProperty = DependencyProperty.Register("Shortcut", typeof(SiCKeyGesture), typeof(SiCToggleButton), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gibt zurück oder setzt die KeyGesture, die für diesen Button als Shortcut definiert ist. Diese Property kann nicht
        /// dazu verwendet werden, einen Shortcut zu definieren (siehe SiCShortcutManager!), sondern wird nur verwendet, um den
        /// zugewiesenen Shortcut anzuzeigen!
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt die KeyGesture, die für diesen Button als Shortcut definiert ist. Diese Property kann nicht dazu verwendet werden, einen Shortcut zu definieren (siehe SiCShortcutManager!), sondern wird nur verwendet, um den zugewiesenen Shortcut anzuzeigen!")]
        public SiCKeyGesture Shortcut
        {
            // Display only: assigning a gesture here does not register any key handling.
            get { return (SiCKeyGesture)GetValue(ShortcutProperty); }
            set { SetValue(ShortcutProperty, value); }
        }



        /// <summary>
        /// Nothing is initialised per instance; all defaults come from the dependency property
        /// metadata.
        /// </summary>
        public SiCToggleButton()
        {
        }


        
        /// <summary>
        /// The static constructor points DefaultStyleKey at this type so WPF looks up a theme style
        /// keyed by SiCToggleButton instead of the plain ToggleButton style; without it the control
        /// renders with the base template and none of the extra properties would be shown.
        /// </summary>
        static SiCToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCToggleButton), new FrameworkPropertyMetadata(typeof(SiCToggleButton)));
        }
        

        /// <summary>
        /// Wird nur aufgerufen, wenn die Property AutoToggle = True ist.
        /// </summary>
        protected override void OnToggle()
        {
            // Only clicks that reach OnToggle are suppressed when AutoToggle is false; IsChecked
            // can still be set from code or a binding, so the button can be held checked while the
            // user cannot change it.
            if (this.AutoToggle == true)
            {
                // The base call is what flips IsChecked (and cycles through null when IsThreeState
                // is set), so skipping it leaves the state exactly as it was.
                base.OnToggle();
            }
        }
    }
}
