/*
 * Exposes drop-shadow settings as dependency properties and mirrors each one onto a
 * SiCDropShadowDecorator that the constructor creates and stores in _myDecorator. Every
 * property-changed callback passes the new value to SetDecoratorProperty together with the
 * matching decorator property, so the decorator reacts to the change rather than this class.
 * Opacity is the one setting routed to SiCEffectDecoratorBase.EffectOpacityProperty instead of a
 * property declared on SiCDropShadowDecorator. Assigning Effect copies its five values into the
 * individual properties through SetCurrentValue, so they reach the decorator through the same
 * callbacks.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace PritaTia.Behavior
{
    /// <summary>Ein DropShadowBehavior, das über einen SiCDropShadowDecorator einen Schatten auf dieses Framework-Element anwendet.</summary>
    public class SiCDropShadowBehavior : SiCEffectBehaviorBase
    {

        // Properties

        /// <summary>Radius für die Weichzeichnung des Schattens</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Radius für die Weichzeichnung des Schattens.")]
        [System.ComponentModel.Category("Evvovik")]
        public double BlurRadius
        {
            get { return (double)GetValue(BlurRadiusProperty); }
            set { SetValue(BlurRadiusProperty, value); }
        }
        /// <summary>
        /// The default here is 0, but the decorator's default is 5. A changed callback runs only
        /// when the value changes, so the constructor forwards the initial value to the decorator.
        /// </summary>
        public static readonly DependencyProperty BlurRadiusProperty =
            DependencyProperty.Register("BlurRadius", typeof(double), typeof(SiCDropShadowBehavior), new FrameworkPropertyMetadata((double)0d, BlurRadiusPropertyChanged));
        /// <summary>
        /// Every change is forwarded with no threshold of its own; the decorator ignores
        /// differences of 0.5 or less from the radius it last applied, so going from 5 to 5.3 here
        /// leaves the visible blur unchanged.
        /// </summary>
        private static void BlurRadiusPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowBehavior is SiCDropShadowBehavior b && args.NewValue != null)
            {
                var r = (double)args.NewValue;
                b.SetDecoratorProperty(SiCDropShadowDecorator.BlurRadiusProperty, r);
            }
        }


        ///<summary>Ein DropShadowEffect, dessen Eigenschaften auf das Behavior übernommen werden.</summary>
        [System.ComponentModel.Category("Evvovik")] [System.ComponentModel.Description("Der Effekt, der angewendet wird. Es werden nur die Properties des Effekts übernommen.")]
        [System.ComponentModel.Browsable(true)]
        public DropShadowEffect Effect
        {
            get { return (DropShadowEffect)GetValue(EffectProperty); }
            set { SetValue(EffectProperty, value); }
        }
        /// <summary>
        /// The assigned effect is used only as a source of values and is never handed to the
        /// decorator; changing its properties later is not picked up, because only a change of this
        /// property itself runs EffectPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty EffectProperty =
            DependencyProperty.Register("Effect", typeof(DropShadowEffect), typeof(SiCDropShadowBehavior), new FrameworkPropertyMetadata((DropShadowEffect)null, EffectPropertyChanged));
        private static void EffectPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowBehavior is SiCDropShadowBehavior b)
            {
                var e = (DropShadowEffect)args.NewValue;
                // A null effect zeroes only Opacity; depth, colour, blur and direction keep the
                // values copied from the previous effect.
                if (e != null)
                {
                    // SetCurrentValue changes the effective value without replacing a local value
                    // or binding set on these properties, and each value that actually differs
                    // fires its own callback and so reaches the decorator; equal values fire
                    // nothing.
                    b.SetCurrentValue(ShadowDepthProperty, e.ShadowDepth);
                    b.SetCurrentValue(ColorProperty, e.Color);
                    b.SetCurrentValue(BlurRadiusProperty, e.BlurRadius);
                    b.SetCurrentValue(DirectionProperty, e.Direction);
                    b.SetCurrentValue(OpacityProperty, e.Opacity);
                }
                else
                {
                    // Wenn der neue Effekt null ist, schalten wir den Haupteffekt einfach ab.
                    b.SetCurrentValue(OpacityProperty, 0d);
                }
            }
        }


        /// <summary>Die Richtung des Schattens</summary>
        [System.ComponentModel.Description("Die Richtung des Schattens")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        public double Direction
        {
            get { return (double)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }
        public static readonly DependencyProperty DirectionProperty =
            DependencyProperty.Register("Direction", typeof(double), typeof(SiCDropShadowBehavior), new FrameworkPropertyMetadata((double)0d, DirectionPropertyChanged));
        /// <summary>
        /// The angle is forwarded unchanged; the decorator reads it in degrees when it computes the
        /// shadow offset, where 0 points right and 90 points up.
        /// </summary>
        private static void DirectionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowBehavior is SiCDropShadowBehavior b && args.NewValue != null)
            {
                var d = (double)args.NewValue;
                b.SetDecoratorProperty(SiCDropShadowDecorator.DirectionProperty, d);
            }
        }

        /// <summary>Die Tiefe des Schattens</summary>
        [System.ComponentModel.Description("Die Tiefe des Schattens")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        public double ShadowDepth
        {
            get { return (double)GetValue(ShadowDepthProperty); }
            set { SetValue(ShadowDepthProperty, value); }
        }
        public static readonly DependencyProperty ShadowDepthProperty =
            DependencyProperty.Register("ShadowDepth", typeof(double), typeof(SiCDropShadowBehavior), new FrameworkPropertyMetadata((double)0d, ShadowDepthPropertyChanged));
        /// <summary>
        /// Forwarded as the length of the decorator's shadow offset; with Direction 0, a depth of
        /// 10 moves the shadow 10 units to the right.
        /// </summary>
        private static void ShadowDepthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowBehavior is SiCDropShadowBehavior b && args.NewValue != null)
            {
                var d = (double)args.NewValue;
                b.SetDecoratorProperty(SiCDropShadowDecorator.ShadowDepthProperty, d);
            }
        }

        /// <summary>Die Farbe des Effekts</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Die Farbe des Effekts.")]  [System.ComponentModel.Category("Evvovik")]
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        /// <summary>
        /// The default is fully transparent black, the same default the decorator declares for its
        /// Color.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(SiCDropShadowBehavior), new FrameworkPropertyMetadata(Color.FromArgb(0,0,0,0), ColorPropertyChanged));
        private static void ColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowBehavior is SiCDropShadowBehavior b && args.NewValue != null)
            {
                var c = (Color)args.NewValue;
                b.SetDecoratorProperty(SiCDropShadowDecorator.ColorProperty, c);
            }
        }

        /// <summary>Opacity des Effekts</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Opacity des Effekts")]
        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(SiCDropShadowBehavior), new FrameworkPropertyMetadata((double)1d, OpacityPropertyChanged));
        /// <summary>
        /// The value lands on the effect opacity that SiCDropShadowDecorator inherits from
        /// SiCEffectDecoratorBase; setting Effect to null drives this to 0 to hide the shadow.
        /// </summary>
        private static void OpacityPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowBehavior is SiCDropShadowBehavior b && args.NewValue != null)
            {
                var o = (double)args.NewValue;
                b.SetDecoratorProperty(SiCEffectDecoratorBase.EffectOpacityProperty, o);
            }
        }

        /// <summary>Wert, mit dem die Farbwerte des Ausgabebildes multipliziert werden.</summary>
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Wert, mit dem die Farbwerte der Pixel des Ausgabebildes multipliziert werden.")]
        public double ColorScalingFactor
        {
            get { return (double)GetValue(ColorScalingFactorProperty); }
            set { SetValue(ColorScalingFactorProperty, value); }
        }
        public static readonly DependencyProperty ColorScalingFactorProperty =
            DependencyProperty.Register("ColorScalingFactor", typeof(double), typeof(SiCDropShadowBehavior), new FrameworkPropertyMetadata((double)1d, ColorScalingFactorPropertyChanged));
        /// <summary>
        /// The decorator multiplies both the alpha and the colour bytes of each visible shadow
        /// pixel by this value and clamps at 255, so a factor of 2 turns a pixel with alpha 128
        /// into alpha 255.
        /// </summary>
        private static void ColorScalingFactorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender as SiCDropShadowBehavior is SiCDropShadowBehavior b && args.NewValue != null)
            {
                var d = (double)args.NewValue;
                b.SetDecoratorProperty(SiCDropShadowDecorator.ColorScalingFactorProperty, d);
            }
        }


        /// <summary>Initialisiert ein neues, leeres SiCDropShadowBehavior</summary>
        public SiCDropShadowBehavior() : base()
        {
            // Each behavior instance gets its own decorator, which every later
            // SetDecoratorProperty call in this class targets.
            _myDecorator = new SiCDropShadowDecorator();
            // BlurRadius still holds its default 0 at this point, so 0 is what is passed on for
            // the decorator's BlurRadius, whose own default is 5; on the decorator side a first
            // change always passes the 0.5 threshold.
            SetDecoratorProperty(SiCDropShadowDecorator.BlurRadiusProperty, BlurRadius);
        }

    }
}
