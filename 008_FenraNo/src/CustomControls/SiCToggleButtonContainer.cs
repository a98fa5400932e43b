/*
 * Lays out a row of SiCToggleButton items as a chain of arrow shapes and gives each button an id.
 * Items that are already SiCToggleButton serve as their own containers; any other item is wrapped
 * in a new SiCToggleButton. Each time the item collection changes, InvalidateItemPosition walks
 * the items forward. That pass takes the start arrow off the first visible button, gives every
 * other button a start arrow, gives all buttons an end arrow, and stamps the item's index as
 * ButtonId on any button that has none. A backward pass then takes the end arrow off the last
 * visible button.
 */
using FenraNo.CustomControls.Shapes;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    public class SiCToggleButtonContainer : ItemsControl
    {
        #region Properties
        /// <summary>
        /// Defaults to false; nothing in this class reads it, so any effect comes from whatever
        /// binds to or templates on it.
        /// </summary>
        public static readonly DependencyProperty IsThreeStateProperty = DependencyProperty.Register("IsThreeState", typeof(bool), typeof(SiCToggleButtonContainer), new FrameworkPropertyMetadata(false));
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("The IsThreeState property determines whether all ToggleButtons in this control support two or three states.")]
        [Bindable(true)]
        public bool IsThreeState
        {
            get { return (bool)GetValue(IsThreeStateProperty); }
            set { SetValue(IsThreeStateProperty, value); }
        }

        /// <summary>
        /// Defaults to true; like IsThreeState it is stored here but not read by this class's code.
        /// </summary>
        public static readonly DependencyProperty AutoToggleProperty = DependencyProperty.Register("AutoToggle", typeof(bool), typeof(SiCToggleButtonContainer), new FrameworkPropertyMetadata(true));
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der die Toggle-Funktionalität aller Buttons sperrt (False) oder nicht (True)>.")]
        public bool AutoToggle
        {
            get { return (bool)GetValue(AutoToggleProperty); }
            set { SetValue(AutoToggleProperty, value); }
        }

        /// <summary>
        /// Defaults to SiEStylePatternToggleButtonContainer.Default and is not read by this class's
        /// code.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty = DependencyProperty.Register("StylePattern", typeof(SiEStylePatternToggleButtonContainer), typeof(SiCToggleButtonContainer), new FrameworkPropertyMetadata(SiEStylePatternToggleButtonContainer.Default));
        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Gibt zurück oder setzt das visuelle Pattern welches dieser ToggleButtonContainer annehmen soll.")]
        public SiEStylePatternToggleButtonContainer StylePattern
        {
            get
            {
                return (SiEStylePatternToggleButtonContainer)GetValue(StylePatternProperty);
            }
            set
            {
                SetValue(StylePatternProperty, value);
            }
        }
  
        /// <summary>
        /// Defaults to 4 and is not read by this class's code.
        /// </summary>
        public static readonly DependencyProperty GlassPaneThicknessProperty = DependencyProperty.Register("GlassPaneThickness", typeof(double), typeof(SiCToggleButtonContainer), new FrameworkPropertyMetadata(4d));
        [Category("Evvovik")]
        [Browsable(true)]
        [Description("Setzt oder gibt zurück die optische Dicke der Glasscheibe.")]
        public double GlassPaneThickness
        {
            get
            {
                return (double)GetValue(GlassPaneThicknessProperty);
            }
            set
            {
                SetValue(GlassPaneThicknessProperty, value);
            }
        }

        /// <summary>
        /// Defaults to a boxed double NaN, while ids assigned by InvalidateItemPosition are boxed
        /// ints; a boxed double never Equals a boxed int, so this default never matches an id
        /// assigned by index.
        /// </summary>
        public static readonly DependencyProperty CurrentButtonIdProperty = DependencyProperty.Register("CurrentButtonId", typeof(object), typeof(SiCToggleButtonContainer), new FrameworkPropertyMetadata(Double.NaN));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt den CurrentButtonId an, also den ausgewählten und aktiven Bearbeitungsschritt.")]
        public object CurrentButtonId
        {
            get
            {
                return (object)GetValue(CurrentButtonIdProperty);
            }
            set
            {
                SetValue(CurrentButtonIdProperty, value);
            }
        }

        /// <summary>
        /// Same boxed NaN default as CurrentButtonId, so an unset request also matches no
        /// index-assigned id.
        /// </summary>
        public static readonly DependencyProperty RequestedButtonIdProperty = DependencyProperty.Register("RequestedButtonId", typeof(object), typeof(SiCToggleButtonContainer), new FrameworkPropertyMetadata(Double.NaN));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt den RequestedButtonId an, also den gerade gedrückten Button, bevor der ausgewählte Step aktiviert wird.")]
        public object RequestedButtonId
        {
            get
            {
                return (object)GetValue(RequestedButtonIdProperty);
            }
            set
            {
                SetValue(RequestedButtonIdProperty, value);
            }
        }

        /// <summary>
        /// Boxed NaN by default, so it differs from every index-assigned ButtonId unless it is set
        /// explicitly.
        /// </summary>
        public static readonly DependencyProperty NullButtonIdProperty = DependencyProperty.Register("NullButtonId", typeof(object), typeof(SiCToggleButtonContainer), new FrameworkPropertyMetadata(Double.NaN));

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt die ButtonId an, die für keine Auswahl steht. Also eine Art 'null'-Wert.")]
        public object NullButtonId
        {
            get
            {
                return (object)GetValue(NullButtonIdProperty);
            }
            set
            {
                SetValue(NullButtonIdProperty, value);
            }
        }

        /// <summary>
        /// Attached to each button; null means unset, and InvalidateItemPosition replaces it with
        /// the item index, while any non-null value, including 0, is kept.
        /// </summary>
        public static readonly DependencyProperty ButtonIdProperty =
                DependencyProperty.RegisterAttached("ButtonId",
                typeof(object), typeof(SiCToggleButtonContainer),
            new FrameworkPropertyMetadata(null));

        public static object GetButtonId(DependencyObject dobject)
        {
            return dobject.GetValue(ButtonIdProperty);
        }

        public static void SetButtonId(DependencyObject dobject, object value)
        {
            dobject.SetValue(ButtonIdProperty, value);
        }

        #endregion

        #region Constructor
        public SiCToggleButtonContainer()
            : base()
        {

        }

        /// <summary>
        /// Points the default style key at this type so the theme style for
        /// SiCToggleButtonContainer is used rather than the one for ItemsControl.
        /// </summary>
        static SiCToggleButtonContainer()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCToggleButtonContainer), new FrameworkPropertyMetadata(typeof(SiCToggleButtonContainer)));
        }
        #endregion

        #region private methods
        /// <summary>
        /// Example with three visible buttons: index 0 gets start false and end true, index 1 start
        /// true and end true, index 2 start true and end false. If button 0 is collapsed it keeps
        /// both arrows and button 1 becomes the start without an arrow.
        /// </summary>
        private void InvalidateItemPosition()
        {
            // Stays false until the first Visible button is met; Hidden and Collapsed buttons both
            // count as not visible and keep their start arrow.
            bool hasFirstVisibleItem = false;
            for (int index = 0; index < Items.Count; index++)
            {
                // A button placed directly in Items is its own container, so the cast succeeds
                // without asking the generator.
                SiCToggleButton button = Items[index] as SiCToggleButton;

                //for union
                if (button == null)
                {
                    // For data items the generator returns null while no container has been
                    // generated yet; such items are skipped in this pass.
                    button = ItemContainerGenerator.ContainerFromItem(Items[index]) as SiCToggleButton;
                }

                if (button != null)
                {
                    if (button.Visibility == Visibility.Visible && !hasFirstVisibleItem)
                    {
                        button.SetValue(SiCArrowButtonShape.HasStartArrowProperty, false);
                        hasFirstVisibleItem = true;
                    }
                    else
                        button.SetValue(SiCArrowButtonShape.HasStartArrowProperty, true);

                    // Every button gets an end arrow here, so the backward pass only has to clear
                    // it on one button.
                    button.SetValue(SiCArrowButtonShape.HasEndArrowProperty, true);


                    //check if buttonId has been set and if not set it automatically
                    if (button.GetValue(ButtonIdProperty) == null)
                    {
                        // Assigned once: later passes see a non-null value and keep it, so
                        // removing or reordering items does not renumber buttons already stamped.
                        // Hidden items count toward the index.
                        button.SetValue(ButtonIdProperty, index);
                    }
                }
            }
            //second loop to find last visible item correctly
            for (int index = Items.Count - 1; index >= 0; index--)
            {
                // Same lookup as the forward pass, walking from the end to find the last visible
                // button.
                SiCToggleButton button = Items[index] as SiCToggleButton;

                //for union
                if (button == null)
                {
                    button = ItemContainerGenerator.ContainerFromItem(Items[index]) as SiCToggleButton;
                }

                if (button != null)
                    if (button.Visibility == Visibility.Visible)
                    {
                        button.SetValue(SiCArrowButtonShape.HasEndArrowProperty, false);
                        // Stops at the last visible button; if none is visible, every button keeps
                        // its end arrow.
                        return;
                    }
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Base runs first so Items already reflects the change; a button's visibility change alone
        /// does not trigger this recalculation.
        /// </summary>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            //reorder arrow direction
            InvalidateItemPosition();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Wraps any item that is not already a SiCToggleButton, which is why
            // InvalidateItemPosition checks both the item and its container.
            return new SiCToggleButton();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Buttons declared directly as items are used as-is, with no extra wrapper.
            return item is SiCToggleButton;
        }

        #endregion


    }
}
