/*
 * Thumb that resizes a target element while it is dragged, rewriting the target's Height and Width
 * on each drag step. Location selects which edges the drag moves: top and bottom thumbs change the
 * height, left and right thumbs change the width, and corner thumbs change both. Shrinking stops
 * at the target's MinHeight and MinWidth.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FenraNo.CustomControls
{
    public class SiCResizeThumb : Thumb
    {
        public static readonly DependencyProperty ElementToResizeProperty = DependencyProperty.Register("ElementToResize", typeof(FrameworkElement), typeof(SiCResizeThumb), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Defaults to Bottom, so an unconfigured thumb changes only the target's height.
        /// </summary>
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(SiEResizeThumbLocation), typeof(SiCResizeThumb), new FrameworkPropertyMetadata(SiEResizeThumbLocation.Bottom));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("MyDescription")]
        public FrameworkElement ElementToResize
        {
            get { return (FrameworkElement)GetValue(ElementToResizeProperty); }
            set { SetValue(ElementToResizeProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Setzt oder gibt die Position dieses SiCResizeThumb zurück.")]
        public SiEResizeThumbLocation Location
        {
            get { return (SiEResizeThumbLocation)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
        public SiCResizeThumb()
        {
            // Wired in the constructor, so each instance resizes once ElementToResize is set.
            this.DragDelta += new DragDeltaEventHandler(ResizeThumb_DragDelta);
        }
        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (ElementToResize != null)
            {
                double deltaVertical;
                double deltaHorizontal;

                // This is the room left before reaching the minimum: ActualHeight 100 and
                // MinHeight 40 give 60. It caps only shrinking, because negative deltas pass
                // through Math.Min unchanged. Actual sizes are used because Height is NaN while
                // sized automatically.
                double deltaHeight = ElementToResize.ActualHeight - ElementToResize.MinHeight;
                double deltaWidth = ElementToResize.ActualWidth - ElementToResize.MinWidth;

                if (Location == SiEResizeThumbLocation.Top || Location == SiEResizeThumbLocation.TopLeft || Location == SiEResizeThumbLocation.TopRight)
                {
                    // On a top edge a downward drag (a positive change) shrinks the element. With
                    // 60 room, dragging 80 down gives min(80, 60) = 60 and Height 40, while
                    // dragging 20 up gives -20 and Height 120.
                    deltaVertical = Math.Min(e.VerticalChange, deltaHeight);
                    ElementToResize.Height = ElementToResize.ActualHeight - deltaVertical;
                }

                if (Location == SiEResizeThumbLocation.Bottom || Location == SiEResizeThumbLocation.BottomLeft || Location == SiEResizeThumbLocation.BottomRight)
                {
                    // On a bottom edge the sign is flipped, so dragging down 10 gives -10 and
                    // grows the height by 10.
                    deltaVertical = Math.Min(-e.VerticalChange, deltaHeight);
                    ElementToResize.Height = ElementToResize.ActualHeight - deltaVertical;
                }

                if (Location == SiEResizeThumbLocation.Left || Location == SiEResizeThumbLocation.TopLeft || Location == SiEResizeThumbLocation.BottomLeft)
                {
                    deltaHorizontal = Math.Min(e.HorizontalChange, deltaWidth);
                    ElementToResize.Width = ElementToResize.ActualWidth - deltaHorizontal;
                }

                if (Location == SiEResizeThumbLocation.Right || Location == SiEResizeThumbLocation.TopRight || Location == SiEResizeThumbLocation.BottomRight)
                {
                    // The same sign flip as the bottom edge, applied to width for a right edge.
                    deltaHorizontal = Math.Min(-e.HorizontalChange, deltaWidth);
                    ElementToResize.Width = ElementToResize.ActualWidth - deltaHorizontal;
                }
            }
            // Set even when there is no target, so the bubbling DragDelta never reaches ancestor
            // handlers.
            e.Handled = true;
        }
    }
}
