using System;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// ImageToggleButton.
    /// </summary>
    public class SiCImageToggleButton : SiCToggleButton
    {             
        /// <summary>
        /// DependencyProperty
        /// Das Bild welches angezeigt werden soll.
        /// </summary>
        public static readonly DependencyProperty ContentImageSourceProperty = DependencyProperty.Register("ContentImageSource", typeof(ImageSource), typeof(SiCImageToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt eine ImageSource für das angezeigt Bild.
        /// </summary>
        [Description("Gibt zurück oder setzt eine ImageSource für das angezeigt Bild."),
        Category("Evvovik"), Browsable(true)]
        public ImageSource ContentImageSource
        {
            // Shown while unchecked; CheckedContentImageSource has no default and no fallback to
            // this image in code, so any fallback must come from the template.
            get { return (ImageSource)GetValue(ContentImageSourceProperty); }
            set { SetValue(ContentImageSourceProperty, value); }
        }
        

        /// <summary>
        /// DependencyProperty
        /// Das alternative Bild wenn der ToggleButton CheckedState hat.
        /// </summary>
        public static readonly DependencyProperty CheckedContentImageSourceProperty = DependencyProperty.Register("CheckedContentImageSource", typeof(ImageSource), typeof(SiCImageToggleButton));

        /// <summary>
        /// Gibt zurück oder setzt eine ImageSource für das angezeigt Bild, wenn der Button getogglet ist. 
        /// </summary>
        [Description("Gibt zurück oder setzt eine ImageSource für das angezeigt Bild, wenn der Button getogglet ist. "), Browsable(true), Category("Evvovik")]
        public ImageSource CheckedContentImageSource
        {
            get { return (ImageSource)GetValue(CheckedContentImageSourceProperty); }
            set { SetValue(CheckedContentImageSourceProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Gibt das derzeit verwendete AddOn an. Ohne AddOn ist SiEImageToggleButtonAddOn.None eingetragen.
        /// </summary>
        public static readonly DependencyProperty CurrentAddOnProperty = DependencyProperty.Register("CurrentAddOn", typeof(SiEImageToggleButtonAddOn), typeof(SiCImageToggleButton), new FrameworkPropertyMetadata(SiEImageToggleButtonAddOn.None));

        /// <summary>
        /// Gibt zurück oder setzt das AddOn, welches zusätzlich an diesem Control dargestellt werden soll.
        /// </summary>
        [Browsable(true), Category("Evvovik"),
        Description("Gibt zurück oder setzt das AddOn, welches zusätzlich an diesem Control dargestellt werden soll.")]
        public SiEImageToggleButtonAddOn CurrentAddOn
        {
            // Defaults to None, so no add-on is shown until one is chosen; the add-on value is
            // only read by the template.
            get { return (SiEImageToggleButtonAddOn)GetValue(CurrentAddOnProperty); }
            set { SetValue(CurrentAddOnProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Progress für SiEImageToggleButtonAddOn.Progress und SiEImageToggleButtonAddOn.ErrorProgress.
        /// </summary>
        public static readonly DependencyProperty AddOnProgressProperty = DependencyProperty.Register("AddOnProgress", typeof(double), typeof(SiCImageToggleButton), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Gibt zurück oder setzt den Progress für SiEImageToggleButtonAddOn.Progress und SiEImageToggleButtonAddOn.ErrorProgress.
        /// </summary>
        [Description("Gibt zurück oder setzt den Progress für SiEImageToggleButtonAddOn.Progress und SiEImageToggleButtonAddOn.ErrorProgress."),
        Browsable(true), Category("Evvovik")]
        public double AddOnProgress
        {
            // Stored without coercion, so values outside any expected range reach the template as
            // they are. Only meaningful with the Progress and ErrorProgress add-ons.
            get { return (double)GetValue(AddOnProgressProperty); }
            set { SetValue(AddOnProgressProperty, value); }
        }


        /// <summary>
        /// DependencyProperty
        /// Count für SiEImageToggleButtonAddOn.Count.
        /// </summary>
        public static readonly DependencyProperty AddOnCountProperty = DependencyProperty.Register("AddOnCount", typeof(int), typeof(SiCImageToggleButton), new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Gibt zurück oder setzt den Count für SiEImageToggleButtonAddOn.Count.
        /// </summary>
        [Browsable(true), Category("Evvovik"),
        Description("Gibt zurück oder setzt den Progress für SiEImageToggleButtonAddOn.Progress und SiEImageToggleButtonAddOn.ErrorProgress.")]
        public int AddOnCount
        {
            // Integer counter for the Count add-on; no clamping is done here, so negative values
            // pass through.
            get { return (int)GetValue(AddOnCountProperty); }
            set { SetValue(AddOnCountProperty, value); }
        }



        public SiCImageToggleButton()
        {
        }

        

        /// <summary>
        /// Own style key so the image template with the image sources and add-ons is used instead
        /// of the base toggle button style.
        /// </summary>
        static SiCImageToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCImageToggleButton), new FrameworkPropertyMetadata(typeof(SiCImageToggleButton)));
        }
    }
}
