/*
 * Draws a white ring with a 6-on, 3-off dash and turns it with a RotateTransform around its
 * centre. Each time the control becomes visible, the transform's angle is animated from 0 to 360
 * degrees every 1.5 seconds, repeating without end.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace SyreFen
{
    /// <summary>Busy indicator of the install and uninstall pages: an open ring that turns while the control is visible.</summary>
    public class SpinningWheelControl : UserControl
    {
        private readonly RotateTransform rotation = new RotateTransform();

        public SpinningWheelControl()
        {
            Ellipse ring = new Ellipse
            {
                Stroke = Brushes.White,
                StrokeThickness = 4,
                StrokeDashArray = new DoubleCollection { 6, 3 },
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = rotation
            };
            Content = ring;
            IsVisibleChanged += (sender, e) =>
            {
                DoubleAnimation turn = IsVisible ? new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1.5)) { RepeatBehavior = RepeatBehavior.Forever } : null;
                // When the control is hidden, passing null removes the animation, so the ring
                // stops and its angle goes back to the property's base value.
                rotation.BeginAnimation(RotateTransform.AngleProperty, turn);
            };
        }
    }
}
