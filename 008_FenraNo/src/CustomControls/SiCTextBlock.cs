/*
 * Dims a TextBlock while it is disabled by coercing its Opacity to DisabledOpacity, and restores
 * the earlier opacity when it is enabled again. A change of IsEnabled or DisabledOpacity, or the
 * Loaded event, forces Opacity to be re-coerced. Between those calls the coercion callback keeps
 * the value from before dimming in _oldOpacity. The attached PreventVisualEnabledStacking flag
 * suppresses dimming unless the logical parent is an enabled UIElement.
 */
using FenraNo.CustomControls;
using FenraNo.CustomControls.ServiceElement;
using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    public class SiCTextBlock : TextBlock
    {
        /// <summary>
        /// Opacity saved when the dimmed value was applied. Null means no dimmed value is active,
        /// so enabling returns the incoming base value unchanged.
        /// </summary>
        double? _oldOpacity;

        /// <summary>
        /// Defaults to 1.0, which leaves a disabled block fully opaque. A change re-runs the
        /// Opacity coercion so a new value shows at once while the block is disabled.
        /// </summary>
        public static readonly DependencyProperty DisabledOpacityProperty = DependencyProperty.Register("DisabledOpacity",
                                                                                                         typeof(double),
                                                                                                         typeof(SiCTextBlock),
                                                                                                         new FrameworkPropertyMetadata(1.0, DisabledOpacityPropertyChanged));

        /// <summary>
        /// Gets or sets the opacity that should be used to visually indicate whether the SiCTextBlock is disabled or not.
        /// </summary>
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Gibt zurück oder setzt die Opacity, die gesetzt werden soll, wenn der SiCTextBlock IsEnabled=false gesetzt hat.")]
        public double DisabledOpacity
        {
            get { return (double)GetValue(DisabledOpacityProperty); }
            set { SetValue(DisabledOpacityProperty, value); }
        }

        /// <summary>
        /// Helper function that will update the value used to coerce opacity when the 
        /// DisabledOpacity property is changed.
        /// </summary>
        /// <param name="sender">Source DependencyObject</param>
        /// <param name="args">Changed event arguments</param>
        static void DisabledOpacityPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SiCTextBlock element = sender as SiCTextBlock;
            if (element != null)
            {
                element.CoerceValue(SiCTextBlock.OpacityProperty);
            }
        }

        /// <summary>
        /// Coerces value used when IsEnabled property changes
        /// </summary>
        /// <param name="d">Source element</param>
        /// <param name="baseValue">Value</param>
        /// <returns>The coerced opacity</returns>
        static object OpacityPropertyCoerceValue(DependencyObject d, object baseValue)
        {
            SiCTextBlock element = d as SiCTextBlock;
            // Worked case: Opacity 0.8 and DisabledOpacity 0.4. Disabling stores 0.8 in
            // _oldOpacity and yields 0.4; enabling yields the stored 0.8 and clears the field.
            // Coercing again while still disabled overwrites _oldOpacity with the uncoerced base
            // value, so the saved value is never the dimmed one.
            double opacityValue = (double)baseValue;
            if (element != null)
            {
                if (!element.IsEnabled)
                {
                    UIElement parent = element.Parent as UIElement;
                    bool preventDisabled = (bool)element.GetValue(SiCFrameworkElementService.PreventVisualEnabledStackingProperty);

                    // Dim when the logical parent is an enabled UIElement, or when stacking
                    // prevention is off. With prevention on and the parent disabled, null or not a
                    // UIElement, the base opacity is returned unchanged.
                    if ((parent != null && parent.IsEnabled) || !preventDisabled)
                    {
                        element._oldOpacity = opacityValue;
                        opacityValue = element.DisabledOpacity;
                    }
                }
                else
                {
                    if (element._oldOpacity != null)
                    {
                        opacityValue = (double)element._oldOpacity;
                        element._oldOpacity = null;
                    }
                }
            }
            return opacityValue;
        }

        /// <summary>
        /// Hooked to IsEnabled by the metadata override in the static constructor. Re-coercing
        /// Opacity is what applies or removes the dimming.
        /// </summary>
        static void IsEnabledPropertyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SiCTextBlock element = sender as SiCTextBlock;
            if (element != null)
            {
                element.CoerceValue(SiCTextBlock.OpacityProperty);
            }
        }

        public SiCTextBlock()
            : base()
        {
            // Lets tooltips appear even while the block is disabled and dimmed.
            ToolTipService.SetShowOnDisabled(this, true);
            Loaded += new RoutedEventHandler(SiCTextBlock_Loaded);
        }

        static SiCTextBlock()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCTextBlock), new FrameworkPropertyMetadata(typeof(SiCTextBlock)));
            // Installs the Opacity coercion for SiCTextBlock. The CoerceValue calls in this class
            // make it re-run when IsEnabled or DisabledOpacity changes.
            OpacityProperty.OverrideMetadata(typeof(SiCTextBlock), new FrameworkPropertyMetadata(null, SiCTextBlock.OpacityPropertyCoerceValue));
            IsEnabledProperty.OverrideMetadata(typeof(SiCTextBlock), new FrameworkPropertyMetadata(IsEnabledPropertyPropertyChanged));
        }

        void SiCTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            // Re-coerces once loaded, so a block that was already disabled is dimmed with its
            // parent known.
            CoerceValue(OpacityProperty);
        }
    }
}
