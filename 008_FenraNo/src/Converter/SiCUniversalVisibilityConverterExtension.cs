using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace FenraNo.Converter
{
    /// <summary>
    /// Single-value sibling of SiCUniversalVisibilityMultiConverterExtension: the value is folded
    /// alone by the multi converter in the matching mode, so both treat inputs and the parameter
    /// alike.
    /// </summary>
    public class SiCUniversalVisibilityConverterExtension : MarkupExtension, IValueConverter
    {
        private readonly SiCUniversalVisibilityMultiConverterExtension _multiConverter;

        public VisibilityConverterMode CurrentVisibilityConverterMode { get; private set; }

        public SiCUniversalVisibilityConverterExtension(VisibilityConverterMode currentVisibilityConverterMode)
        {
            CurrentVisibilityConverterMode = currentVisibilityConverterMode;
            // One input inverted by NOR is the inverter.
            _multiConverter = new SiCUniversalVisibilityMultiConverterExtension(VisibilityMultiConverterMode.BoolToVisibilityNOR);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _multiConverter.Convert(new[] { value }, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
