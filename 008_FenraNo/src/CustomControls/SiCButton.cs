/*
 * Extends the WPF Button with dependency properties that a control template can bind to: text
 * shown beside or outside the button, a geometry icon with its own width and height, a square
 * content area, and a visual pattern selector. None of these properties has change callbacks or
 * coercion, and the class never reads them itself, so every visible effect comes from whatever
 * style targets SiCButton. The static constructor points the default style lookup at this type,
 * which lets such a style apply without an explicit Style setting. Apart from that, the button
 * behaves like a plain Button.
 */
using FenraNo.Helpers;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    public class SiCButton : Button
    {
        #region Properties

        /// <summary>
        /// The registered name must match the CLR wrapper name IsContentTextOutside, because XAML
        /// and bindings resolve the property by that string; renaming one without the other breaks
        /// template bindings. Defaults to false, so the text stays inside unless set.
        /// </summary>
        public static readonly DependencyProperty IsContentTextOutsideProperty = DependencyProperty.Register(
                                                                                                               "IsContentTextOutside",
                                                                                                               typeof(bool),
                                                                                                               typeof(SiCButton),
                                                                                                               new FrameworkPropertyMetadata(false));
        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue. XAML, styles and bindings set the
        /// dependency property directly without calling this setter, so any logic placed here would
        /// be skipped for them; the same holds for every wrapper in this class.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit der festgelegt werden kann, ob der ContentText innerhalb des Buttons oder außerhalb dargestellt wird.  Wenn dieser außerhalb dargestellt wird, kann man trotzdem noch auf den Text klicken und den Button damit betätigen.")]
        public bool IsContentTextOutside
        {
            get { return (bool)GetValue(IsContentTextOutsideProperty); }
            set { SetValue(IsContentTextOutsideProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so outside text responds to hit tests and, per the description,
        /// clicking it still presses the button until a consumer sets this to false.
        /// </summary>
        public static readonly DependencyProperty IsOutsideContentHitTestVisibleProperty = DependencyProperty.Register(
                                                                                                               "IsOutsideContentHitTestVisible",
                                                                                                               typeof(bool),
                                                                                                               typeof(SiCButton),
                                                                                                               new FrameworkPropertyMetadata(true));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der ContentText, sollte dieser außerhalb dargestellt werden, auf HitTests reagiert oder nicht.")]
        public bool IsOutsideContentHitTestVisible
        {
            get { return (bool)GetValue(IsOutsideContentHitTestVisibleProperty); }
            set { SetValue(IsOutsideContentHitTestVisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to false; nothing in this class sizes the content, so how a square area is
        /// achieved is left to the template that binds to this flag.
        /// </summary>
        public static readonly DependencyProperty IsContentQuadraticProperty = DependencyProperty.Register(
                                                                                                               "IsContentQuadratic",
                                                                                                               typeof(bool),
                                                                                                               typeof(SiCButton),
                                                                                                               new FrameworkPropertyMetadata(false));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der Content-Bereich quadratisch angezeigt werden soll oder nicht.")]
        public bool IsContentQuadratic
        {
            get { return (bool)GetValue(IsContentQuadraticProperty); }
            set { SetValue(IsContentQuadraticProperty, value); }
        }

        /// <summary>
        /// Defaults to false and has no callback; showing or hiding the geometry is left to the
        /// template's triggers or bindings.
        /// </summary>
        public static readonly DependencyProperty ShowContentGeometryProperty = DependencyProperty.Register(
                                                                                                               "ShowContentGeometry",
                                                                                                               typeof(bool),
                                                                                                               typeof(SiCButton),
                                                                                                               new FrameworkPropertyMetadata(false));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der Content-Bereich quadratisch angezeigt werden soll oder nicht.")]
        public bool ShowContentGeometry
        {
            get { return (bool)GetValue(ShowContentGeometryProperty); }
            set { SetValue(ShowContentGeometryProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the default is null; a template drawing this geometry
        /// has nothing to draw until one is set.
        /// </summary>
        public static readonly DependencyProperty ContentGeometryProperty = DependencyProperty.Register(
                                                                                                               "ContentGeometry",
                                                                                                                typeof(Geometry),
                                                                                                               typeof(SiCButton));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll. Diese Geometry wird nur angezeigt wenn die Property Content leer ist.")]
        public Geometry ContentGeometry
        {
            get { return (Geometry)GetValue(ContentGeometryProperty); }
            set { SetValue(ContentGeometryProperty, value); }
        }

        /// <summary>
        /// The default is written as 15.0d because WPF checks that the metadata default matches the
        /// registered type double; an int literal 15 would make this registration throw when the
        /// type is initialized.
        /// </summary>
        public static readonly DependencyProperty ContentGeometryWidthProperty = DependencyProperty.Register(
                                                                                                               "ContentGeometryWidth",
                                                                                                                typeof(double),
                                                                                                               typeof(SiCButton),
                                                                                                               new FrameworkPropertyMetadata(15.0d));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt die entsprechende Breite für die ContentGeometry.")]
        public double ContentGeometryWidth
        {
            get { return (double)GetValue(ContentGeometryWidthProperty); }
            set { SetValue(ContentGeometryWidthProperty, value); }
        }

        /// <summary>
        /// Uses the same 15.0d default as the width, giving a 15 by 15 default; width and height
        /// are separate properties with no link between them.
        /// </summary>
        public static readonly DependencyProperty ContentGeometryHeightProperty = DependencyProperty.Register(
                                                                                                               "ContentGeometryHeight",
                                                                                                                typeof(double),
                                                                                                               typeof(SiCButton),
                                                                                                               new FrameworkPropertyMetadata(15.0d));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt die entsprechende Höhe für die ContentGeometry.")]
        public double ContentGeometryHeight
        {
            get { return (double)GetValue(ContentGeometryHeightProperty); }
            set { SetValue(ContentGeometryHeightProperty, value); }
        }

        /// <summary>
        /// No metadata, so the default is null; a template showing this beside the geometry gets no
        /// text until it is set.
        /// </summary>
        public static readonly DependencyProperty ContentTextProperty = DependencyProperty.Register(
                                                                                                               "ContentText",
                                                                                                               typeof(string),
                                                                                                               typeof(SiCButton));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Text, der neben der ContentGeometry dargestellt werden soll.  Diese Geometry wird nur angezeigt wenn die Property Content leer ist. ")]
        public string ContentText
        {
            get { return (string)GetValue(ContentTextProperty); }
            set { SetValue(ContentTextProperty, value); }
        }

        /// <summary>
        /// Defaults to SiEStylePatternButton.Default; the value is only stored, and choosing a look
        /// for each pattern is left to style triggers.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty = DependencyProperty.Register(
                                                                                                               "StylePattern",
                                                                                                               typeof(SiEStylePatternButton),
                                                                                                               typeof(SiCButton),
                                                                                                               new FrameworkPropertyMetadata(SiEStylePatternButton.Default));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt das visuelle Pattern welches dieser SiCButton annehmen soll.")]
        public SiEStylePatternButton StylePattern
        {
            get { return (SiEStylePatternButton)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }


        #endregion Properties

        #region Ctor

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the theme style keyed by typeof(SiCButton)
        /// instead of the Button style. Without it, SiCButton would render as a plain Button and
        /// none of the properties above would have any effect. The override must happen once per
        /// type, which a static constructor guarantees.
        /// </summary>
        static SiCButton()
        {
            SiCButton.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCButton), new FrameworkPropertyMetadata(typeof(SiCButton)));
        }

        /// <summary>
        /// Nothing is set up per instance; all state lives in the dependency properties and their
        /// defaults.
        /// </summary>
        public SiCButton()
            : base()
        {
        }

        #endregion Ctor
    }
}
