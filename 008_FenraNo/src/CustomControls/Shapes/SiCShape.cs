using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FenraNo.CustomControls.Shapes
{
    /// <summary>
    /// Base of the SiC shapes: a derived shape builds its geometry in CreateGeometry; its natural
    /// size is the geometry's extent with the stroke.
    /// </summary>
    public abstract class SiCShape : Shape
    {
        protected override Geometry DefiningGeometry
        {
            get { return CreateGeometry() ?? Geometry.Empty; }
        }

        protected abstract Geometry CreateGeometry();

        /// <summary>
        /// The stroke's width, 0 without a stroke.
        /// </summary>
        protected virtual double GetStrokeThickness()
        {
            double thickness = StrokeThickness;
            return Stroke == null || double.IsNaN(thickness) || double.IsInfinity(thickness) ? 0 : Math.Abs(thickness);
        }

        /// <summary>
        /// The size from the origin to the right and bottom of the geometry with its stroke.
        /// </summary>
        protected virtual Size GetNaturalSize()
        {
            Geometry geometry = DefiningGeometry;
            double thickness = GetStrokeThickness();
            Rect bounds = thickness > 0 ? geometry.GetRenderBounds(new Pen(Stroke, thickness)) : geometry.Bounds;
            if (bounds.IsEmpty)
                return new Size(0, 0);
            return new Size(Math.Max(bounds.Right, 0), Math.Max(bounds.Bottom, 0));
        }
    }
}
