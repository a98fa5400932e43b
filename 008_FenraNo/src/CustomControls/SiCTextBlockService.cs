using System;
namespace FenraNo.CustomControls
{
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.ComponentModel;

	/// <summary>
	/// Stellt ein Service für die <see cref="SiCTextBlock"/> dar.
	/// </summary>
    public class SiCTextBlockService
    {
		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyPropertyKey"/> IsTextTrimmedKey.
		/// </summary>
        public static readonly DependencyPropertyKey IsTextTrimmedKey = DependencyProperty.RegisterAttachedReadOnly(
            "IsTextTrimmed",
            typeof(bool),
            typeof(SiCTextBlockService),
            new PropertyMetadata(false));

		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> IsTextTrimmed.
		/// </summary>
        public static readonly DependencyProperty IsTextTrimmedProperty = IsTextTrimmedKey.DependencyProperty;
        
        [AttachedPropertyBrowsableForType(typeof(SiCTextBlock))]
        [Description("Gibt einen Wert zurück, der angibt ob der Text des gegebenen TextBlocks getrimmt ist.")]
        [Category("Evvovik")]
        public static bool GetIsTextTrimmed(SiCTextBlock target)
        {
            return (bool)target.GetValue(IsTextTrimmedProperty);
        }

        /// <summary>
        /// Private because the property is read-only. Only this class holds the key that is allowed
        /// to write it.
        /// </summary>
        private static void SetIsTextTrimmed(SiCTextBlock target, bool value)
        {
            target.SetValue(IsTextTrimmedKey, value);
        }

        /// <summary>
        /// Re-evaluates trimming for every SiCTextBlock whenever it resizes, including resize
        /// events that were already marked handled.
        /// </summary>
        static SiCTextBlockService()
        {
            EventManager.RegisterClassHandler(typeof(SiCTextBlock), FrameworkElement.SizeChangedEvent, new SizeChangedEventHandler(OnTextBlockSizeChanged), true);
        }

        /// <summary>
        /// Measures the text, or calculateText when that is given, with the block's font inside its
        /// padded width. The text counts as trimmed when the wrapped height exceeds the available
        /// height. With calculateOneLine, the available height is one line. While arrange is
        /// invalid, the previously stored value is returned instead of measuring stale sizes.
        /// </summary>
        private static bool CalculateIsTextTrimmed(SiCTextBlock textBlock, bool calculateOneLine, string calculateText = "")
        {
            bool isTextTrimmed = false;

            // if the arrange of the textblock is valid
            if (textBlock.IsArrangeValid)
            {
                // Get the Text that needs to be calulated
                string calculationText = textBlock.Text;

                // HEIGHT

                // get height of textblock which is available for text (takes textblock padding into account)
                double actualHeight = textBlock.ActualHeight - (textBlock.Padding.Top + textBlock.Padding.Bottom);
                // if a calculation text is provided
                if (!String.IsNullOrWhiteSpace(calculateText))
                {
                    // use it for calculation
                    calculationText = calculateText;
                }

                // calculate a new formatted text with the text provided
                Typeface typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
#pragma warning disable 612, 618
                // The culture is taken from the current thread here, while GetSubStringForWidth
                // uses CurrentUICulture. Both sizes come from the same Display formatting mode.
                FormattedText ft = new FormattedText(calculationText, Thread.CurrentThread.CurrentCulture, textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground, null, TextFormattingMode.Display);
#pragma warning restore 612, 618
                // disable trimming of the formatted text
                ft.Trimming = TextTrimming.None;

                // save the height of one line when wrapped
                double oneLineHeight = ft.Height;

                // if text is a one liner
                if (calculateOneLine)
                {
                    // -> use the height of one line
                    actualHeight = oneLineHeight;
                }

                // WIDTH
                
                // get the width of the textblock
                double actualWidth = textBlock.ActualWidth - (textBlock.Padding.Left + textBlock.Padding.Right);
                // set to formatted text
                ft.MaxTextWidth = actualWidth;

                // calculate if the formatted text is higher than the textbox can display
                // extra condition for the case there is only one line in the text, the max height can never be exceeded while wrapping
                isTextTrimmed  = ft.Height > actualHeight && ft.Height != oneLineHeight;
            }
            // if the arrange is invalid, because of changed textblock properties
            else
            {
                // take the old value
                isTextTrimmed = GetIsTextTrimmed(textBlock);
            }

            // return the result of calculation
            return isTextTrimmed;
        }

        /// <summary>
        /// Returns the longest prefix of the text whose measured width fits within the given width,
        /// shortening it one character at a time. A width of 0 or less gives an empty string. Each
        /// step builds a new FormattedText, so the cost grows with the text length.
        /// </summary>
        public static string GetSubStringForWidth(TextBlock textBlock, double width)
        {
            if (width <= 0)
            {
                return "";
            }

            string subString = textBlock.Text;
            int strLen = subString.Length;

            Typeface typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            while (true)
            {
                subString = subString.Substring(0, strLen);

#pragma warning disable 612, 618
                FormattedText ft = new FormattedText(subString, Thread.CurrentThread.CurrentUICulture, textBlock.FlowDirection, typeface, textBlock.FontSize, Brushes.Black);
#pragma warning restore 612, 618

                if (ft.Width <= width)
                {
                    break;
                }
                strLen--;
            }
            return subString;
        }

        /// <summary>
        /// For text without spaces, a result of trimmed is overruled when the whole text still fits
        /// within ActualWidth plus 0.5 px. This absorbs the rounding gap between the pixel-rounded
        /// ActualWidth and the fractional measured width.
        /// </summary>
        private static bool CalculateIsTextTrimmed(SiCTextBlock textBlock)
        {
            bool isTextTrimmed = CalculateIsTextTrimmed(textBlock, textBlock.TextWrapping == TextWrapping.NoWrap);
            /*
            Reason for the following block:
            
            textBlock.ActualWidth is int.Parse-ed
            ft.Width is basically the same as the RenderWidth of the textblock textBlock.ActualWidth,
            but never return the same value. In combination with the int.Parse bevior of ActualWidth, it
            happens somethimes, that something is thinked as 'trimmed' but the rendered/visable difference
            is 0.0000000001. When the number is rounded up or down -> 1px. (the textBlock.ActualWidth is
            accourated to full pixels, but not the renderWidth) -> textfield is higher than wide.
            
            If this case happens(and textWrapping=WrapWithOverflow), try to get the longest word, and compare it to ft.Width.
            If they are 'similar' don't relay the height of the calculation.
             */
            if (!isTextTrimmed && textBlock.IsArrangeValid && textBlock.TextWrapping == TextWrapping.WrapWithOverflow)
            {
                // Only single spaces separate words here. Tabs and line breaks stay inside a word.
                string[] textSplitted = textBlock.Text.Split(' ');
                if (textSplitted.Length > 1)
                {
                    string longest = textSplitted[0];
                    for (int tSCount = 1; tSCount < textSplitted.Length; tSCount++)
                    {
                        if (textSplitted[tSCount].Length > longest.Length)
                        {
                            longest = textSplitted[tSCount];
                        }
                    }
                    isTextTrimmed = CalculateIsTextTrimmed(textBlock, true, longest);
                }
            }

            if (isTextTrimmed && textBlock.IsArrangeValid)
            {
                if (textBlock.Text.Split(' ').Length <= 1)
                {
                    string substr = GetSubStringForWidth(textBlock, textBlock.ActualWidth + 0.5);
                    if (substr.Trim() == textBlock.Text.Trim())
                    {
                        return false;
                    }
                }
            }
            return isTextTrimmed;
        }

        /// <summary>
        /// Stores false when trimming is off or the text is blank, and skips the measuring in that
        /// case.
        /// </summary>
        public static void OnTextBlockSizeChanged(object sender, SizeChangedEventArgs e)
        {
            SiCTextBlock textBlock = sender as SiCTextBlock;
            if (textBlock != null)
            {
                // just do the calculation when trimming is on and the text has actually content
                if (textBlock.TextTrimming == TextTrimming.None || string.IsNullOrWhiteSpace(textBlock.Text))
                {
                    SetIsTextTrimmed(textBlock, false);
                }
                else
                {
                    SetIsTextTrimmed(textBlock, CalculateIsTextTrimmed(textBlock));
                }
            }
        }
    }
}
