/*
 * Radio button that adds display settings and alternative checked content as dependency
 * properties, so styles, templates and bindings can set them. The class reads only AutoToggle: its
 * OnToggle override skips the base toggle step when AutoToggle is false. Every other added
 * property is stored for a template to use, and nothing in this class reacts to its value. The
 * static constructor redirects the default style lookup to this type, which lets a theme style
 * keyed by SiCRadioButton take effect.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    public class SiCRadioButton : RadioButton
    {
        /// <summary>
        /// Defaults to SiEStylePatternRadioButton.Default. This class never reads the value, so its
        /// effect rests on the style that consumes it.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty = DependencyProperty.Register("StylePattern", typeof(SiEStylePatternRadioButton), typeof(SiCRadioButton), new FrameworkPropertyMetadata(SiEStylePatternRadioButton.Default));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt das visuelle Pattern welches dieser RadioButton annehmen soll.")]
        public SiEStylePatternRadioButton StylePattern
        {
            get { return (SiEStylePatternRadioButton)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so unless it is set the text counts as inside. Only a template that
        /// binds to it acts on it.
        /// </summary>
        public static readonly DependencyProperty IsContentTextOutsideProperty = DependencyProperty.Register("IsContentTextOutside", typeof(bool), typeof(SiCRadioButton), new FrameworkPropertyMetadata(false));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, mit der festgelegt werden kann, ob der ContentText innerhalb des Buttons oder außerhalb dargestellt wird.  Wenn dieser außerhalb dargestellt wird, kann man trotzdem noch auf den Text klicken und den Button damit betätigen.")]
        public bool IsContentTextOutside
        {
            get { return (bool)GetValue(IsContentTextOutsideProperty); }
            set { SetValue(IsContentTextOutsideProperty, value); }
        }

        /// <summary>
        /// Defaults to true. Nothing in this class checks it.
        /// </summary>
        public static readonly DependencyProperty IsOutsideContentHitTestVisibleProperty = DependencyProperty.Register("IsOutsideContentHitTestVisible", typeof(bool), typeof(SiCRadioButton), new FrameworkPropertyMetadata(true));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der ContentText, sollte dieser außerhalb dargestellt werden, auf HitTests reagiert oder nicht.")]
        public bool IsOutsideContentHitTestVisible
        {
            get { return (bool)GetValue(IsOutsideContentHitTestVisibleProperty); }
            set { SetValue(IsOutsideContentHitTestVisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to false. The content area's proportions are left to layout unless a template
        /// uses this flag.
        /// </summary>
        public static readonly DependencyProperty IsContentQuadraticProperty = DependencyProperty.Register("IsContentQuadratic", typeof(bool), typeof(SiCRadioButton), new FrameworkPropertyMetadata(false));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der Content-Bereich quadratisch angezeigt werden soll oder nicht.")]
        public bool IsContentQuadratic
        {
            get { return (bool)GetValue(IsContentQuadraticProperty); }
            set { SetValue(IsContentQuadraticProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the default is null. A template that shows this text has
        /// to cope with a null string.
        /// </summary>
        public static readonly DependencyProperty ContentTextProperty = DependencyProperty.Register("ContentText", typeof(string), typeof(SiCRadioButton));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Text, der neben der ContentGeometry dargestellt werden soll.  Diese Geometry wird nur angezeigt wenn die Property Content leer ist. ")]
        public string ContentText
        {
            get { return (string)GetValue(ContentTextProperty); }
            set { SetValue(ContentTextProperty, value); }
        }

        /// <summary>
        /// Has the same null default as ContentText. It is kept separate so the checked and
        /// unchecked states can show different text.
        /// </summary>
        public static readonly DependencyProperty CheckedContentTextProperty = DependencyProperty.Register("CheckedContentText", typeof(string), typeof(SiCRadioButton));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Text, der neben der CheckedContentGeometry dargestellt werden soll.  Diese Geometry wird nur angezeigt wenn die Property CheckedContent leer ist. ")]
        public string CheckedContentText
        {
            get { return (string)GetValue(CheckedContentTextProperty); }
            set { SetValue(CheckedContentTextProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so a new button toggles like a plain RadioButton. Setting it to false
        /// takes effect through the OnToggle override.
        /// </summary>
        public static readonly DependencyProperty AutoToggleProperty = DependencyProperty.Register("AutoToggle", typeof(bool), typeof(SiCRadioButton), new FrameworkPropertyMetadata(true));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der die Toggle-Funktionalität sperrt (False) oder nicht (True)>.")]
        public bool AutoToggle
        {
            get { return (bool)GetValue(AutoToggleProperty); }
            set { SetValue(AutoToggleProperty, value); }
        }

        /// <summary>
        /// The default is null, meaning there is no separate checked content unless one is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyProperty.Register("CheckedContent", typeof(object), typeof(SiCRadioButton));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt den visuellen Inhalt der angezeigt werden soll, wenn der SiCToggleButton gecheckt ist. Wenn der SiCToggleButton nicht gecheckt (unchecked) ist, dann wird der Inhalt aus der Property Content angezeigt.")]
        public object CheckedContent
        {
            get { return GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        /// <summary>
        /// Defaults to true. This class never copies Content into CheckedContent itself, so the
        /// flag only has an effect where a style or template reads it.
        /// </summary>
        public static readonly DependencyProperty CheckedContentAsContentProperty = DependencyProperty.Register("CheckedContentAsContent", typeof(bool), typeof(SiCRadioButton), new FrameworkPropertyMetadata(true));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der CheckedContent mit dem Content gleich gesetzt wird. Default ist true.")]
        public bool CheckedContentAsContent
        {
            get { return (bool)GetValue(CheckedContentAsContentProperty); }
            set { SetValue(CheckedContentAsContentProperty, value); }
        }

        /// <summary>
        /// Without this override the control would keep looking up RadioButton's default style, and
        /// a theme style keyed by this type would be ignored.
        /// </summary>
        static SiCRadioButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCRadioButton),
                new FrameworkPropertyMetadata(typeof(SiCRadioButton)));
        }

        /// <summary>
        /// RadioButton's base OnToggle is what checks the button on click. Skipping it when
        /// AutoToggle is false leaves IsChecked unchanged, while code and bindings can still set
        /// IsChecked directly.
        /// </summary>
        protected override void OnToggle()
        {
            if (this.AutoToggle)
                base.OnToggle();
        }
    }
}
