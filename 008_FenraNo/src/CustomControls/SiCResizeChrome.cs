/*
 * Templated control that carries the element to resize and the horizontal, vertical and diagonal
 * resize modes as dependency properties. The class only stores these values. Any handles or
 * resizing come from the style picked up through the default style key set in the static
 * constructor.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    public class SiCResizeChrome : Control
    {
        /// <summary>
        /// The default is null, and nothing here checks it, so the consuming template has to handle
        /// an unset element.
        /// </summary>
        public static readonly DependencyProperty ElementToResizeProperty = DependencyProperty.Register("ElementToResize", typeof(FrameworkElement), typeof(SiCResizeChrome), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The three mode defaults, Right, Bottom and BottomRight, match those of
        /// SiCResizableContentControl.
        /// </summary>
        public static readonly DependencyProperty HorizontalResizeModesProperty = DependencyProperty.Register("HorizontalResizeModes", typeof(SiEHorizontalResizeModes), typeof(SiCResizeChrome), new FrameworkPropertyMetadata(SiEHorizontalResizeModes.Right));

        public static readonly DependencyProperty VerticalResizeModesProperty = DependencyProperty.Register("VerticalResizeModes", typeof(SiEVerticalResizeModes), typeof(SiCResizeChrome), new FrameworkPropertyMetadata(SiEVerticalResizeModes.Bottom));

        public static readonly DependencyProperty DiagonalResizeModesProperty = DependencyProperty.Register("DiagonalResizeModes", typeof(SiEDiagonalResizeModes), typeof(SiCResizeChrome), new FrameworkPropertyMetadata(SiEDiagonalResizeModes.BottomRight));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("MyDescription")]
        public FrameworkElement ElementToResize
        {
            get { return (FrameworkElement)GetValue(ElementToResizeProperty); }
            set { SetValue(ElementToResizeProperty, value); }
        }
        public SiEHorizontalResizeModes HorizontalResizeModes
        {
            get { return (SiEHorizontalResizeModes)GetValue(HorizontalResizeModesProperty); }
            set { SetValue(HorizontalResizeModesProperty, value); }
        }
        public SiEVerticalResizeModes VerticalResizeModes
        {
            get { return (SiEVerticalResizeModes)GetValue(VerticalResizeModesProperty); }
            set { SetValue(VerticalResizeModesProperty, value); }
        }
        public SiEDiagonalResizeModes DiagonalResizeModes
        {
            get { return (SiEDiagonalResizeModes)GetValue(DiagonalResizeModesProperty); }
            set { SetValue(DiagonalResizeModesProperty, value); }
        }

        /// <summary>
        /// Makes the control look up a style keyed by SiCResizeChrome. Without it, as a plain
        /// Control, it would have no default template and render nothing.
        /// </summary>
        static SiCResizeChrome()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCResizeChrome),
                new FrameworkPropertyMetadata(typeof(SiCResizeChrome)));
        }
    }
}
