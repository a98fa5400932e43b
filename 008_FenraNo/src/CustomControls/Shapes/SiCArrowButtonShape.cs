using System;
using System.Windows;
using System.Windows.Media;

namespace FenraNo.CustomControls.Shapes
{
    /// <summary>
    /// Outline of a button in an arrow chain (SiCToggleButtonContainer): a box whose left side is
    /// notched where an arrow comes in (HasStartArrow) and whose right side points out
    /// (HasEndArrow). Both are attached properties that the container sets on its buttons and that
    /// the buttons' template hands on to the shape.
    /// </summary>
    public class SiCArrowButtonShape : SiCShape
    {
        public static readonly DependencyProperty HasStartArrowProperty =
            DependencyProperty.RegisterAttached("HasStartArrow", typeof(bool), typeof(SiCArrowButtonShape),
                                                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty HasEndArrowProperty =
            DependencyProperty.RegisterAttached("HasEndArrow", typeof(bool), typeof(SiCArrowButtonShape),
                                                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        public static bool GetHasStartArrow(DependencyObject obj) { return (bool)obj.GetValue(HasStartArrowProperty); }
        public static void SetHasStartArrow(DependencyObject obj, bool value) { obj.SetValue(HasStartArrowProperty, value); }
        public static bool GetHasEndArrow(DependencyObject obj) { return (bool)obj.GetValue(HasEndArrowProperty); }
        public static void SetHasEndArrow(DependencyObject obj, bool value) { obj.SetValue(HasEndArrowProperty, value); }

        public SiCArrowButtonShape()
        {
            Stretch = Stretch.None;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        /// <summary>
        /// The arrow tip is half the height deep.
        /// </summary>
        protected override Geometry CreateGeometry()
        {
            double inset = GetStrokeThickness() / 2;
            double width = Math.Max(ActualWidth - 2 * inset, 0);
            double height = Math.Max(ActualHeight - 2 * inset, 0);
            double tip = Math.Min(height / 2, width / 2);
            double left = inset, top = inset, right = inset + width, bottom = inset + height, middle = inset + height / 2;
            bool start = GetHasStartArrow(this), end = GetHasEndArrow(this);

            var figure = new PathFigure { StartPoint = new Point(left, top), IsClosed = true, IsFilled = true };
            figure.Segments.Add(new LineSegment(new Point(end ? right - tip : right, top), true));
            if (end)
                figure.Segments.Add(new LineSegment(new Point(right, middle), true));
            figure.Segments.Add(new LineSegment(new Point(end ? right - tip : right, bottom), true));
            figure.Segments.Add(new LineSegment(new Point(left, bottom), true));
            if (start)
                figure.Segments.Add(new LineSegment(new Point(left + tip, middle), true));

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
