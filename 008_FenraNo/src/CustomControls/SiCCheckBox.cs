/*
 * Extends the WPF CheckBox with dependency properties for a template: outside text and its hit
 * testing, a square content area, a visual pattern, separate text and content for the checked
 * state, checked brushes and an IsChanged flag. The only behavior in code is OnToggle, which lets
 * a click flip IsChecked only while AutoToggle is true. This lets a consumer lock user toggling
 * while still setting IsChecked from code or a binding. The CheckedBrush and CheckedForeground
 * defaults are taken once from application resources when the type is initialized, before the
 * static constructor runs its style override. Everything else is stored for the style keyed by
 * this type to read.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    public class SiCCheckBox : CheckBox
    {
        #region Properties

        /// <summary>
        /// Registered with owner SiCCheckBox, so it is a separate property from the one of the same
        /// name on SiCButton; a style or binding must name the right owner type. Defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsContentTextOutsideProperty = DependencyProperty.Register(
                                                                                                               "IsContentTextOutside",
                                                                                                               typeof(bool),
                                                                                                               typeof(SiCCheckBox),
                                                                                                               new FrameworkPropertyMetadata(false));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit der festgelegt werden kann, ob der ContentText innerhalb des Buttons oder außerhalb dargestellt wird.  Wenn dieser außerhalb dargestellt wird, kann man trotzdem noch auf den Text klicken und den Button damit betätigen.")]
        public bool IsContentTextOutside
        {
            get { return (bool)GetValue(IsContentTextOutsideProperty); }
            set { SetValue(IsContentTextOutsideProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so outside text takes part in hit testing unless turned off; the flag
        /// is only stored here, and its effect depends on the template.
        /// </summary>
        public static readonly DependencyProperty IsOutsideContentHitTestVisibleProperty = DependencyProperty.Register(
                                                                                                               "IsOutsideContentHitTestVisible",
                                                                                                               typeof(bool),
                                                                                                               typeof(SiCCheckBox),
                                                                                                               new FrameworkPropertyMetadata(true));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der ContentText, sollte dieser außerhalb dargestellt werden, auf HitTests reagiert oder nicht.")]
        public bool IsOutsideContentHitTestVisible
        {
            get { return (bool)GetValue(IsOutsideContentHitTestVisibleProperty); }
            set { SetValue(IsOutsideContentHitTestVisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to false; nothing in this class resizes the content, so the square layout is up
        /// to the template.
        /// </summary>
        public static readonly DependencyProperty IsContentQuadraticProperty = DependencyProperty.Register(
                                                                                                               "IsContentQuadratic",
                                                                                                               typeof(bool),
                                                                                                               typeof(SiCCheckBox),
                                                                                                               new FrameworkPropertyMetadata(false));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der Content-Bereich quadratisch angezeigt werden soll oder nicht.")]
        public bool IsContentQuadratic
        {
            get { return (bool)GetValue(IsContentQuadraticProperty); }
            set { SetValue(IsContentQuadraticProperty, value); }
        }

        /// <summary>
        /// Uses SiEStylePatternCheckBox rather than the button's pattern type, so values of
        /// SiCButton's StylePattern type cannot be assigned here. Defaults to
        /// SiEStylePatternCheckBox.Default.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty = DependencyProperty.Register(
                                                                                                               "StylePattern",
                                                                                                               typeof(SiEStylePatternCheckBox),
                                                                                                               typeof(SiCCheckBox),
                                                                                                               new FrameworkPropertyMetadata(SiEStylePatternCheckBox.Default));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt das visuelle Pattern welches diese CheckBox annehmen soll.")]
        public SiEStylePatternCheckBox StylePattern
        {
            get { return (SiEStylePatternCheckBox)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }

        /// <summary>
        /// No metadata, so the default is null; ContentText and CheckedContentText are independent,
        /// and this class never switches between them based on IsChecked.
        /// </summary>
        public static readonly DependencyProperty ContentTextProperty = DependencyProperty.Register(
                                                                                                               "ContentText",
                                                                                                               typeof(string),
                                                                                                               typeof(SiCCheckBox));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Text, der neben der ContentGeometry dargestellt werden soll.  Diese Geometry wird nur angezeigt wenn die Property Content leer ist. ")]
        public string ContentText
        {
            get { return (string)GetValue(ContentTextProperty); }
            set { SetValue(ContentTextProperty, value); }
        }

        /// <summary>
        /// Also null by default; choosing this text over ContentText when checked has to be done by
        /// the template, for example with an IsChecked trigger.
        /// </summary>
        public static readonly DependencyProperty CheckedContentTextProperty = DependencyProperty.Register(
                                                                                                               "CheckedContentText",
                                                                                                               typeof(string),
                                                                                                               typeof(SiCCheckBox));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Text, der neben der CheckedContentGeometry dargestellt werden soll.  Diese Geometry wird nur angezeigt wenn die Property CheckedContent leer ist. ")]
        public string CheckedContentText
        {
            get { return (string)GetValue(CheckedContentTextProperty); }
            set { SetValue(CheckedContentTextProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the control toggles like a normal CheckBox until this is set to
        /// false; OnToggle reads it on every click, so a change takes effect on the next click.
        /// </summary>
        public static readonly DependencyProperty AutoToggleProperty = DependencyProperty.Register(
                                                                                                            "AutoToggle",
                                                                                                            typeof(bool),
                                                                                                            typeof(SiCCheckBox),
                                                                                                            new FrameworkPropertyMetadata(true));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der die Toggle-Funktionalität sperrt (False) oder nicht (True)>.")]
        public bool AutoToggle
        {
            get { return (bool)GetValue(AutoToggleProperty); }
            set { SetValue(AutoToggleProperty, value); }
        }

        /// <summary>
        /// Typed as object like Content, so it can hold text, an element or data for a template;
        /// with no metadata its default is null.
        /// </summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyProperty.Register(
                                                                                                                "CheckedContent",
                                                                                                                typeof(object),
                                                                                                                typeof(SiCCheckBox));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt den visuellen Inhalt der angezeigt werden soll, wenn der SiCToggleButton gecheckt ist. Wenn der SiCToggleButton nicht gecheckt (unchecked) ist, dann wird der Inhalt aus der Property Content angezeigt.")]
        public object CheckedContent
        {
            // The getter returns the stored object without a cast, since the property is
            // registered as object.
            get { return this.GetValue(CheckedContentProperty); }
            set { this.SetValue(CheckedContentProperty, value); }
        }

        /// <summary>
        /// Identifiziert die abhängige CheckedContentAsContent-Eigenschaft.
        /// </summary>
        public static readonly DependencyProperty CheckedContentAsContentProperty = DependencyProperty.Register(
                                                                                                                     "CheckedContentAsContent",
                                                                                                                     typeof(bool),
                                                                                                                     typeof(SiCCheckBox),
                                                                                                                     new FrameworkPropertyMetadata(true));
        /// <summary>
        /// Defaults to true; the flag is only stored, and this class does not copy Content into
        /// CheckedContent, so any sharing between the two is done by the template.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, ob der CheckedContent mit dem Content gleich gesetzt wird. Default ist true.")]
        public bool CheckedContentAsContent
        {
            get { return (bool)GetValue(CheckedContentAsContentProperty); }
            set { SetValue(CheckedContentAsContentProperty, value); }
        }

        /// <summary>
        /// The default brush is read from Application.Current once, when the class is first loaded.
        /// Resources added later are not picked up, and a null Application.Current at that point
        /// leaves the default null.
        /// </summary>
        public static readonly DependencyProperty CheckedBrushProperty = DependencyProperty.Register(
                                                                                                               "CheckedBrush",
                                                                                                                typeof(SolidColorBrush),
                                                                                                               typeof(SiCCheckBox),
                                                                                                               new FrameworkPropertyMetadata(Application.Current?.TryFindResource("IDGB_Selection") as SolidColorBrush));
        /// <summary>
        /// Typed as SolidColorBrush rather than Brush, so gradient or image brushes are rejected
        /// when set through this property; the same restriction applies to CheckedForeground.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, wie der CheckedBrush gesetzt wird. Default ist IDGB_Selection.")]
        public SolidColorBrush CheckedBrush
        {
            get { return (SolidColorBrush)GetValue(CheckedBrushProperty); }
            set { SetValue(CheckedBrushProperty, value); }
        }

        /// <summary>
        /// Uses the same IDGB_Selection resource key and the same once-at-load lookup as
        /// CheckedBrush, so by default the checked foreground and the checked brush come from one
        /// resource.
        /// </summary>
        public static readonly DependencyProperty CheckedForegroundProperty = DependencyProperty.Register(
                                                                                                               "CheckedForeground",
                                                                                                                typeof(SolidColorBrush),
                                                                                                               typeof(SiCCheckBox),
                                                                                                               new FrameworkPropertyMetadata(Application.Current?.TryFindResource("IDGB_Selection") as SolidColorBrush));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, mit dem festgelegt werden kann, wie der CheckedForeground gesetzt wird. Default ist IDGB_Selection.")]
        public SolidColorBrush CheckedForeground
        {
            get { return (SolidColorBrush)GetValue(CheckedForegroundProperty); }
            set { SetValue(CheckedForegroundProperty, value); }
        }

        /// <summary>
        /// Defaults to false. Nothing in this class sets it, not even OnToggle, so it stays false
        /// unless a binding, style or other code writes it; a user click alone does not change it.
        /// </summary>
        public static readonly DependencyProperty IsChangedProperty = DependencyProperty.Register(
                                                                                                               "IsChanged",
                                                                                                               typeof(bool),
                                                                                                               typeof(SiCCheckBox),
                                                                                                               new FrameworkPropertyMetadata(false));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt ob die CheckBox vom Benutzer geändert wurde. Der Default ist false.")]
        public bool IsChanged
        {
            get { return (bool)GetValue(IsChangedProperty); }
            set { SetValue(IsChangedProperty, value); }
        }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// C# runs all static field initializers, including the Application.Current resource
        /// lookups above, before this body. The DefaultStyleKey override then makes WPF use the
        /// theme style keyed by typeof(SiCCheckBox); without it, none of the added properties would
        /// have any effect.
        /// </summary>
        static SiCCheckBox()
        {
            SiCCheckBox.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCCheckBox), new FrameworkPropertyMetadata(typeof(SiCCheckBox)));
        }

        #endregion Ctor

        #region EventHandler

        /// <summary>
        /// ToggleButton calls OnToggle from OnClick to advance IsChecked, then raises Click and
        /// runs the command. Skipping the base call here only stops the state change, so Click and
        /// Command still fire for mouse and keyboard activation while AutoToggle is false.
        /// </summary>
        protected override void OnToggle()
        {
            // Example: with AutoToggle false, clicking an unchecked box leaves IsChecked false and
            // raises no Checked event. With it true, base.OnToggle moves from false to true and
            // then to null when IsThreeState is set, otherwise back to false.
            if (this.AutoToggle)
            {
                // This base call is the only path by which a user click changes IsChecked, so
                // setting IsChecked from code or a binding still works while toggling is locked.
                base.OnToggle();
            }
        }

        #endregion EventHandler
    }
}
