/*
 * Scroll viewer that keeps all ScrollViewer behavior and adds four layout options for its scroll
 * bars as dependency properties. The class itself reads none of them. They only take effect where
 * the style found through its redirected default style key binds to them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    public class SiCScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Defaults to true, so the scroll bars overlay the content unless this is set to false.
        /// </summary>
        public static readonly DependencyProperty IsScrollerOverContentProperty = DependencyProperty.Register("IsScrollerOverContent", typeof(bool), typeof(SiCScrollViewer), new FrameworkPropertyMetadata(true));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der festlegt, ob die Scroller über den Content angezeigt werden Trueoder ob sie sich ihren eigenen Platz nehmen False. Default ist true.")]
        public bool IsScrollerOverContent
        {
            get { return (bool)GetValue(IsScrollerOverContentProperty); }
            set { SetValue(IsScrollerOverContentProperty, value); }
        }

        /// <summary>
        /// Defaults to true. Here it is independent of IsScrollerOverContent, and any combination
        /// of the two can be set.
        /// </summary>
        public static readonly DependencyProperty IsVisibleOnMouseOverProperty = DependencyProperty.Register("IsVisibleOnMouseOver", typeof(bool), typeof(SiCScrollViewer), new FrameworkPropertyMetadata(true));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der festlegt, ob die Scroller erst angezeigt werden, wenn man mit die Maus auf dem SiCScrollViewer liegt (IsMouseOver). Default ist true.")]
        public bool IsVisibleOnMouseOver
        {
            get { return (bool)GetValue(IsVisibleOnMouseOverProperty); }
            set { SetValue(IsVisibleOnMouseOverProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the default is a Thickness of zero on all sides.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarPaddingProperty = DependencyProperty.Register("HorizontalScrollBarPadding", typeof(Thickness), typeof(SiCScrollViewer));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt den Abstand der horizontalen Scrollleiste an.")]
        public Thickness HorizontalScrollBarPadding
        {
            get { return (Thickness)GetValue(HorizontalScrollBarPaddingProperty); }
            set { SetValue(HorizontalScrollBarPaddingProperty, value); }
        }

        /// <summary>
        /// Has the same zero default as the horizontal padding.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarPaddingProperty = DependencyProperty.Register("VerticalScrollBarPadding", typeof(Thickness), typeof(SiCScrollViewer));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt den Abstand der vertikalen Scrollleiste an.")]
        public Thickness VerticalScrollBarPadding
        {
            get { return (Thickness)GetValue(VerticalScrollBarPaddingProperty); }
            set { SetValue(VerticalScrollBarPaddingProperty, value); }
        }

        /// <summary>
        /// Without this the viewer would keep using ScrollViewer's default style, and no template
        /// would read the added properties.
        /// </summary>
        static SiCScrollViewer()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCScrollViewer),
                new FrameworkPropertyMetadata(typeof(SiCScrollViewer)));
        }
    }
}
