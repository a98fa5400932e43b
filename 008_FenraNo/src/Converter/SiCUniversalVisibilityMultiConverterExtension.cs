/*
 * Maps several bound values to one Visibility or bool by combining them with a boolean operator
 * fixed at construction. Convert picks a comparator and an inversion flag from the mode. The
 * helper reads each value as true when it is a bool true or Visibility.Visible, combines them left
 * to right, optionally negates the result, and turns false into Collapsed or Hidden depending on
 * the converter parameter. The VisibilityToBool modes run the same path and then test the result
 * for Visible. ProvideValue returns the instance itself, so it can be written inline as a markup
 * extension in a MultiBinding.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows;

namespace FenraNo.Converter
{
    public class SiCUniversalVisibilityMultiConverterExtension : MarkupExtension, IMultiValueConverter
    {
        public VisibilityMultiConverterMode CurrentVisibilityMultiConverterMode { get; private set; }

        public SiCUniversalVisibilityMultiConverterExtension(VisibilityMultiConverterMode currentVisibilityMultiConverterMode)
        {
            this.CurrentVisibilityMultiConverterMode = currentVisibilityMultiConverterMode;
        }

        /// <summary>
        /// Returns this instance, so the markup extension itself serves as the
        /// IMultiValueConverter, and each XAML usage gets its own instance.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Two-input comparators are applied as a running fold, so XOR over many values yields
        /// parity: true, true, true gives false after the second input and true after the third.
        /// </summary>
        Func<bool, bool, bool> ORComparator = (left, right) => left || right;
        Func<bool, bool, bool> XORComparator = (left, right) => left ^ right;
        Func<bool, bool, bool> ANDComparator = (left, right) => left && right;
        /// <summary>
        /// Needs exactly three inputs: the first must be true and at least one of the other two
        /// must be true.
        /// </summary>
        Func<bool, bool, bool, bool> ANDORComparator = (left, middle, right) => left && (middle || right);

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null values array or a mode with no case leaves UnsetValue, which the binding
            // treats as no value produced.
            object retVal = DependencyProperty.UnsetValue;
            if (values != null)
            {
                switch (CurrentVisibilityMultiConverterMode)
                {
                    // Uses the three-input overload; with any count other than three values the
                    // result is just the first value read as a bool.
                    case VisibilityMultiConverterMode.BoolToVisibilityANDOR:
                        retVal = GetBoolToVisibility(values, ANDORComparator, parameter, false);
                        break;
                    case VisibilityMultiConverterMode.BoolToVisibilityOR:
                        retVal = GetBoolToVisibility(values, ORComparator, parameter, false);
                        break;
                    // Negated modes reuse the plain comparator and invert only the final folded
                    // result, so NOR of false and false gives true and therefore Visible.
                    case VisibilityMultiConverterMode.BoolToVisibilityNOR:
                        retVal = GetBoolToVisibility(values, ORComparator, parameter, true);
                        break;
                    case VisibilityMultiConverterMode.BoolToVisibilityXOR:
                        retVal = GetBoolToVisibility(values, XORComparator, parameter, false);
                        break;
                    case VisibilityMultiConverterMode.BoolToVisibilityXNOR:
                        retVal = GetBoolToVisibility(values, XORComparator, parameter, true);
                        break;
                    case VisibilityMultiConverterMode.BoolToVisibilityAND:
                        retVal = GetBoolToVisibility(values, ANDComparator, parameter, false);
                        break;
                    case VisibilityMultiConverterMode.BoolToVisibilityNAND:
                        retVal = GetBoolToVisibility(values, ANDComparator, parameter, true);
                        break;
                    // VisibilityToBool modes pass the parameter along, but it only chooses between
                    // Hidden and Collapsed, and both map to false, so it never changes the bool
                    // result.
                    case VisibilityMultiConverterMode.VisibilityToBoolOR:
                        retVal = GetVisibilityToBool(values, ORComparator, parameter, false);
                        break;
                    case VisibilityMultiConverterMode.VisibilityToBoolNOR:
                        retVal = GetVisibilityToBool(values, ORComparator, parameter, true);
                        break;
                    case VisibilityMultiConverterMode.VisibilityToBoolXOR:
                        retVal = GetVisibilityToBool(values, XORComparator, parameter, false);
                        break;
                    case VisibilityMultiConverterMode.VisibilityToBoolXNOR:
                        retVal = GetVisibilityToBool(values, XORComparator, parameter, true);
                        break;
                    case VisibilityMultiConverterMode.VisibilityToBoolAND:
                        retVal = GetVisibilityToBool(values, ANDComparator, parameter, false);
                        break;
                    case VisibilityMultiConverterMode.VisibilityToBoolNAND:
                        retVal = GetVisibilityToBool(values, ANDComparator, parameter, true);
                        break;
                    default:
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Seeds with values[0], folds each later value into it with the comparator, then inverts
        /// if asked. A value counts as true only when it is a bool true or Visibility.Visible;
        /// null, Hidden, Collapsed and other types count as false. An empty array keeps the seed
        /// false, so an empty AND gives Collapsed and an empty NAND gives Visible.
        /// </summary>
        private Visibility GetBoolToVisibility(object[] values, Func<bool, bool, bool> comparator, object parameter, bool invertResult)
        {
            Visibility retVal = Visibility.Collapsed;

            if (values != null && comparator != null)
            {
                bool extractVal = false;
                if (values.Length > 0)
                {
                    if (values[0] is bool)
                        extractVal = (bool)values[0];
                    else if (values[0] is Visibility && (Visibility)values[0] == Visibility.Visible)
                        extractVal = true;
                }

                // Starts at index 1 because the first value is the seed, so a single value is
                // returned unchanged whatever the operator.
                for (int i = 1; i < values.Length; i++)
                {
                    bool tempVal = false;
                    if (values[i] is bool)
                        tempVal = (bool)values[i];
                    else if (values[i] is Visibility && (Visibility)values[i] == Visibility.Visible)
                        tempVal = true;

                    extractVal = comparator(extractVal, tempVal);
                }

                if (invertResult)
                    extractVal = !extractVal;

                if (extractVal)
                {
                    retVal = Visibility.Visible;
                }
                else
                {
                    // The parameter is compared to the enum names after lower-casing both sides,
                    // so "hidden" or "HIDDEN" gives Hidden; any other text, or no parameter,
                    // leaves Collapsed.
                    if (parameter != null)
                    {
                        // Hidden
                        if (Enum.GetName(typeof(Visibility), Visibility.Hidden).ToLower() == parameter.ToString().ToLower())
                        {
                            retVal = Visibility.Hidden;
                        }
                        // Collapsed
                        else if (Enum.GetName(typeof(Visibility), Visibility.Collapsed).ToLower() == parameter.ToString().ToLower())
                        {
                            retVal = Visibility.Collapsed;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Three-input variant for the AND/OR mode, reading each value with the same
        /// bool-or-Visible rule. Example: true, false, Visible gives true &amp;&amp; (false ||
        /// true) = true, so Visible; false, true, true gives false, so Collapsed or Hidden.
        /// </summary>
        private Visibility GetBoolToVisibility(object[] values, Func<bool, bool, bool, bool> comparator, object parameter, bool invertResult)
        {
            Visibility retVal = Visibility.Collapsed;

            if (values != null && comparator != null)
            {
                bool extractVal = false;
                if (values.Length > 0)
                {
                    if (values[0] is bool)
                        extractVal = (bool)values[0];
                    else if (values[0] is Visibility && (Visibility)values[0] == Visibility.Visible)
                        extractVal = true;
                }

                // The comparator runs only for exactly three values; two or four values skip it
                // and leave the first value as the result.
                if (values.Length == 3)
                {
                    bool middleVal = false;
                    if (values[1] is bool)
                        middleVal = (bool)values[1];
                    else if (values[1] is Visibility && (Visibility)values[1] == Visibility.Visible)
                        middleVal = true;

                    bool rightVal = false;
                    if (values[2] is bool)
                        rightVal = (bool)values[2];
                    else if (values[2] is Visibility && (Visibility)values[2] == Visibility.Visible)
                        rightVal = true;

                    extractVal = comparator(extractVal, middleVal, rightVal);
                }

                if (extractVal)
                {
                    retVal = Visibility.Visible;
                }
                else
                {
                    if (parameter != null)
                    {
                        // Hidden
                        if (Enum.GetName(typeof(Visibility), Visibility.Hidden).ToLower() == parameter.ToString().ToLower())
                        {
                            retVal = Visibility.Hidden;
                        }
                        // Collapsed
                        else if (Enum.GetName(typeof(Visibility), Visibility.Collapsed).ToLower() == parameter.ToString().ToLower())
                        {
                            retVal = Visibility.Collapsed;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Runs the Visibility path and reports true only for Visible.
        /// </summary>
        private bool GetVisibilityToBool(object[] values, Func<bool, bool, bool> comparator, object parameter, bool invertResult)
        {
            bool retVal = false;
            Visibility resVal = GetBoolToVisibility(values, comparator, parameter, invertResult);

            if (resVal == Visibility.Visible)
                retVal = true;

            return retVal;
        }



        /// <summary>
        /// Only one-way conversion is offered; a TwoWay binding that pushes a value back gets
        /// NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
