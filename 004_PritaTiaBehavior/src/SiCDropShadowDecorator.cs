/*
 * Renders an element into a shadow image that is blurred through a frozen BlurEffect, tinted with
 * a gamma-adjusted colour and offset by a depth and an angle. RenderToImage keeps a frozen,
 * untinted copy of each render in _uncolorizedImage, and the Color and ColorScalingFactor
 * callbacks recolour from that copy, so repeated tinting never compounds. A BlurRadius change
 * rebuilds the blur effect only when the radius moves by more than 0.5 from the last applied one,
 * while Direction and ShadowDepth changes only call RefreshPosition. Assigning ShadowEffect
 * freezes it and copies its values into the individual properties.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace PritaTia.Behavior
{
    /// <summary>Ein Decorator, der einen DropShadowEffect erstellt.
    /// Zudem besitzt er Eigenschaften, die beim Rendern des Schattens als BlurEffect besonders gut genutzt werden können.
    /// </summary>
    public class SiCDropShadowDecorator : SiCEffectDecoratorBase
    {
        // internals 

        /// <summary> interner BlurEffect</summary>
        BlurEffect _blurEffect;
        /// <summary> interner Wert des zuletzt verwendeten Radius des _blurEffect</summary>
        double _lastRadius;
        /// <summary> interne, eingefrorene Bitmap des Renderns vor dem Einfärben</summary>
        BitmapSource _uncolorizedImage;


        // Properties

        /// <summary>Radius für die Weichzeichnung des Schattens</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Description("Radius für die Weichzeichnung des Schattens.")]
        public double BlurRadius
        {
            get { return (double)GetValue(BlurRadiusProperty); }
            set { SetValue(BlurRadiusProperty, value); }
        }
        /// <summary>
        /// The default 5 matches the radius a new BlurEffect starts with, so the effect created in
        /// the constructor already agrees with it without a callback.
        /// </summary>
        public static readonly DependencyProperty BlurRadiusProperty =
            DependencyProperty.Register("BlurRadius", typeof(double), typeof(SiCDropShadowDecorator), new FrameworkPropertyMetadata((double)5d, BlurRadiusPropertyChanged));
        private static void BlurRadiusPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowDecorator is SiCDropShadowDecorator b && args.NewValue != null)
            {
                var r = (double)args.NewValue;
                // Example: last applied 5, new 5.4 gives a difference of 0.4, so nothing happens
                // and _lastRadius stays 5; new 5.6 gives 0.6 and the effect is rebuilt. The
                // property itself still holds 5.4, and GetExtraMargin reads the property, not the
                // effect.
                if (Math.Abs(b._lastRadius - r) > 0.5)
                {
                    // erstellt einen neuen BlurEffect wenn der aktuelle eingefroren ist
                    if (b._blurEffect.IsFrozen)
                    {
                        // A frozen Freezable can't be modified, so the new radius goes onto an
                        // unfrozen copy that replaces the field.
                        b._blurEffect = b._blurEffect.Clone();
                    }
                    b._blurEffect.Radius = r;
                    if (b._blurEffect.CanFreeze)
                    {
                        b._blurEffect.Freeze();
                    }
                    // Einmal rendern, um die BlurEffect zu aktivieren.
                    b.RefreshDecoration();

                    // Recorded only when the effect was actually rebuilt, so small steps are
                    // always measured against the radius really applied, not against the previous
                    // property value.
                    b._lastRadius = r;
                }
            }
        }

        /// <summary>Die Richtung des Schattens</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Description("Die Richtung des Schattens")]
        public double Direction
        {
            get { return (double)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }
        public static readonly DependencyProperty DirectionProperty =
            DependencyProperty.Register("Direction", typeof(double), typeof(SiCDropShadowDecorator), new FrameworkPropertyMetadata((double)0d, DirectionPropertyChanged));
        private static void DirectionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowDecorator is SiCDropShadowDecorator b && args.NewValue != null)
            {
                var d = (double)args.NewValue;
                // Only RefreshPosition is triggered here; the offset for the current angle and
                // depth is computed in GetRenderTransform.
                b.RefreshPosition();
            }
        }
        /// <summary>Die Tiefe des Schattens</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Description("Die 'Tiefe' des Schattens")]
        public double ShadowDepth
        {
            get { return (double)GetValue(ShadowDepthProperty); }
            set { SetValue(ShadowDepthProperty, value); }
        }
        public static readonly DependencyProperty ShadowDepthProperty =
            DependencyProperty.Register("ShadowDepth", typeof(double), typeof(SiCDropShadowDecorator), new FrameworkPropertyMetadata((double)0d, ShadowDepthPropertyChanged));
        private static void ShadowDepthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowDecorator is SiCDropShadowDecorator b && args.NewValue != null)
            {
                var d = (double)args.NewValue;
                b.RefreshPosition();
            }
        }

        /// <summary>Die Farbe des Effekts</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Die Farbe des Effekts.")]
        [System.ComponentModel.Category("Evvovik")]
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(SiCDropShadowDecorator), new FrameworkPropertyMetadata(Color.FromArgb(0, 0, 0, 0), ColorPropertyChanged));
        private static void ColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowDecorator is SiCDropShadowDecorator b && args.NewValue != null)
            {
                var c = (Color)args.NewValue;
                // With a bitmap already present, it is recoloured instead of rendered again; the
                // gamma step first turns a red value of 128 into 55 before tinting.
                if (b.image != null)
                {
                    // Colorize works on the stored uncoloured render, which is frozen, so it
                    // returns a recoloured copy, which is why the result is assigned back.
                    b.image = b.Colorize(b._uncolorizedImage ?? b.image, SquareColorValues(c));
                }
                else
                {
                    //noch keine Bitmap erstellt; rendern bevor der neue Color-Wert der Farbe greift.
                    b.RefreshDecoration();
                }
            }
        }

        /// <summary>Wert, mit dem die Farbwerte der Ausgabepixel multipliziert werden.</summary>
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Description("Wert, mit dem die Farbwerte der Ausgabepixel multipliziert werden.")]
        [System.ComponentModel.Browsable(true)]
        public double ColorScalingFactor
        {
            get { return (double)GetValue(ColorScalingFactorProperty); }
            set { SetValue(ColorScalingFactorProperty, value); }
        }
        public static readonly DependencyProperty ColorScalingFactorProperty =
            DependencyProperty.Register("ColorScalingFactor", typeof(double), typeof(SiCDropShadowDecorator), new FrameworkPropertyMetadata((double)1d, ColorScalingFactorPropertyChanged));
        private static void ColorScalingFactorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowDecorator is SiCDropShadowDecorator b && args.NewValue != null)
            { 
                var f = (double)args.NewValue;
                // Colorize reads ColorScalingFactor itself, which already holds the new value when
                // this callback runs, and reuses the current Color; without an uncoloured copy it
                // falls back to image, and a null source gives null back.
                b.image = b.Colorize(b._uncolorizedImage ?? b.image, SquareColorValues(b.Color));
            }
        }

        /// <summary>
        /// Ein DropShadowEffect, dessen Eigenschaften vom Decorator übernommen werden.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Description("Die Eigenschaften dieses Effekts werden vom Decorator übernommen.")]
        public DropShadowEffect ShadowEffect
        {
            get { return (DropShadowEffect)GetValue(ShadowEffectProperty); }
            set { SetValue(ShadowEffectProperty, value); }
        }
        public static readonly DependencyProperty ShadowEffectProperty =
            DependencyProperty.Register("ShadowEffect", typeof(DropShadowEffect), typeof(SiCDropShadowDecorator), new FrameworkPropertyMetadata(null, ShadowEffectPropertyChanged));
        private static void ShadowEffectPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowDecorator is SiCDropShadowDecorator b)
            {
                if (args.NewValue is DropShadowEffect e)
                {
                    // This freezes the caller's own instance, so that object can't be modified
                    // afterwards by anyone holding it.
                    if (e.CanFreeze)
                    {
                        e.Freeze();
                    }
                    // Each SetCurrentValue fires that property's callback only when the value
                    // differs, so depth and direction each request a position refresh and the blur
                    // radius may rebuild the effect; local values and bindings on these properties
                    // are kept.
                    b.SetCurrentValue(ColorProperty, e.Color);
                    b.SetCurrentValue(ShadowDepthProperty, e.ShadowDepth);
                    b.SetCurrentValue(DirectionProperty, e.Direction);
                    b.SetCurrentValue(BlurRadiusProperty, e.BlurRadius);
                    b.SetCurrentValue(SiCEffectDecoratorBase.EffectOpacityProperty, e.Opacity);
                }
                else
                {
                    //Deckkraft reicht, um Schatten auszublenden.
                    b.SetCurrentValue(SiCEffectDecoratorBase.EffectOpacityProperty, (double)0d);
                }
            }
        }

        public SiCDropShadowDecorator()
        {
            // MaxValue makes the first BlurRadius change, whatever its value, differ by more than
            // 0.5 and so always apply.
            _lastRadius = double.MaxValue;
            _blurEffect = new BlurEffect();
            // The effect stays frozen between radius changes; BlurRadiusPropertyChanged clones it
            // before writing a new radius.
            if (_blurEffect.CanFreeze) { _blurEffect.Freeze(); }
        }

        /// <summary>
        /// The same frozen instance is returned until a radius change replaces the field with a
        /// fresh clone.
        /// </summary>
        protected override Effect GetEffectToApply() { return _blurEffect; }

        protected override double GetExtraMargin() { return BlurRadius; }

        protected override TranslateTransform GetRenderTransform()
        {
            // Converts Direction from degrees to radians. Example: Direction 45 and ShadowDepth 10
            // give x ≈ 7.07 and y ≈ -7.07; y is negated because screen y grows downwards, so 0
            // points right and 90 points up.
            var theta = 0.017453292519943295 * Direction;
            var x = ShadowDepth * Math.Cos(theta);
            var y = -ShadowDepth * Math.Sin(theta);
            return new TranslateTransform(x, y);
        }

        protected override BitmapSource RenderToImage(FrameworkElement SourceElement)
        {
            var bm = base.RenderToImage(SourceElement);
            // GetAsFrozen returns a frozen copy, so later tinting of bm can't reach the stored
            // untinted image that the Color and ColorScalingFactor callbacks recolour from.
            _uncolorizedImage = bm != null && bm.CanFreeze ? (BitmapSource)bm.GetAsFrozen() : bm;
            // bm itself is tinted here, not the stored copy, so _uncolorizedImage keeps the plain
            // render.
            return Colorize(bm, SquareColorValues(Color));
        }

        #region Colorize
        #region Helpers
        private static byte ColorValueMultiplied(Single value, Single factor)
        {
            // Example: 200 × 1.5 = 300 is clamped to 255, and 100.7 is truncated to 100 by the
            // cast.
            Single result = value * factor;
            if (result > 255)
            {
                result = 255;
            }
            return (byte)result;
        }

        /// <summary>
        /// Wendet eine Gammakorrektur mit dem Exponenten 2,2 an, um Farbwerte ansprechender zu skalieren.
        /// </summary>
        /// <param name="value">Farbwert zwischen 0 und 255</param>
        /// <returns>byte-Wert zwischen 0 und 255</returns>
        private static byte ColorValueSquared(byte value)  //für die Blurbilder an die Gammakorrektur von WPF anpassen.
        {
            // Example: 128 becomes (128/255)^2.2 ≈ 0.2195, times 255 ≈ 55.98, truncated to 55; 0
            // and 255 map to themselves.
            Single result = ((Single)Math.Pow((value / 255f), 2.200000047683716) * 255);

            if (result > 255)
            {
                result = 255;
            }
            return (byte)result;
        }

        /// <summary>
        /// Quadriert die Argb-Color-Values zwischen 0 und 255 und gibt eine quadrierte neue Farbe zurück.
        /// </summary>
        /// <param name="inColor">eine Farbe, deren Values quadriert werden sollen</param>
        /// <returns>ein neue Farbe mit quadrierten Farbwerten</returns>
        private static Color SquareColorValues(Color inColor)
        {
            // The curve is applied to alpha as well, though Colorize uses only R, G and B of the
            // result and takes coverage from each pixel's own alpha.
            return Color.FromArgb(ColorValueSquared(inColor.A), ColorValueSquared(inColor.R), ColorValueSquared(inColor.G), ColorValueSquared(inColor.B));
        }
        #endregion

        private BitmapSource Colorize(BitmapSource source, Color newColor)
        {
            WriteableBitmap result = null;
            if (source != null)
            {
                // If source is a WriteableBitmap we can avoid copying it and copy it directly into itself.

                //// Create a writable bitmap to work with.
                result = source is WriteableBitmap writable && !source.IsFrozen ? writable : new WriteableBitmap(source);

                // Copy pixels.
                var bytesPerPixel = (source.Format.BitsPerPixel + 7) / 8;
                // Bits per pixel are rounded up to whole bytes (32 gives 4), and rows are packed
                // without padding, so a 100-pixel-wide 32-bit image has a stride of 400.
                int stride = source.PixelWidth * bytesPerPixel;
                var pixels = new byte[source.PixelHeight * stride];
                source.CopyPixels(pixels, stride, 0);

                var newColorR = newColor.R;
                var newColorG = newColor.G;
                var newColorB = newColor.B;
                var newColorscale = (Single)ColorScalingFactor;
                var ubound = source.PixelHeight * stride;
                Single alphaFactor;

                // The loop steps one pixel at a time and expects four bytes per pixel in blue,
                // green, red, alpha order, with alpha at offset 3.
                for (var x = 0; x < ubound; x += bytesPerPixel)
                {
                    // Taken from the original alpha before that byte is scaled below, so the
                    // colour channels use the unscaled coverage.
                    alphaFactor = (Single)(pixels[x + 3] / 255f); //A 0-1
                    // Fully transparent pixels are left exactly as they are.
                    if (alphaFactor > 0)
                    {
                        pixels[x + 3] = ColorValueMultiplied(pixels[x + 3], newColorscale);

                        // Each channel is the tint times coverage, as in premultiplied alpha.
                        // Example: tint red 200, alpha 128 and factor 1 give alphaFactor ≈ 0.502
                        // and red ≈ 100.4, stored as 100; with factor 2, alpha 256 clamps to 255
                        // and red becomes 200.
                        pixels[x + 2] = ColorValueMultiplied((newColorR * alphaFactor), newColorscale);
                        pixels[x + 1] = ColorValueMultiplied((newColorG * alphaFactor), newColorscale);
                        pixels[x + 0] = ColorValueMultiplied((newColorB * alphaFactor), newColorscale);
                    }
                }

                // Copy modified pixels to the writable bitmap.
                result.WritePixels(new Int32Rect(0, 0, source.PixelWidth, source.PixelHeight), pixels, stride, 0);

                // Once frozen, the result is copied rather than overwritten if it is later passed
                // back in as source.
                if (result.CanFreeze)
                {
                    result.Freeze();
                }
            }
            // Null when source is null, since no bitmap is created in that case.
            return result;
        }

        #endregion
    }
}
