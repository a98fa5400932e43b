namespace FenraNo.Converter
{
    /// <summary>
    /// The fold of SiCUniversalVisibilityMultiConverterExtension: BoolToVisibility modes give a
    /// Visibility, VisibilityToBool modes a bool; N... modes invert the result.
    /// </summary>
    public enum VisibilityMultiConverterMode
    {
        BoolToVisibilityOR,
        BoolToVisibilityNOR,
        BoolToVisibilityXOR,
        BoolToVisibilityXNOR,
        BoolToVisibilityAND,
        BoolToVisibilityNAND,
        BoolToVisibilityANDOR,
        VisibilityToBoolOR,
        VisibilityToBoolNOR,
        VisibilityToBoolXOR,
        VisibilityToBoolXNOR,
        VisibilityToBoolAND,
        VisibilityToBoolNAND
    }

    /// <summary>
    /// The conversion of SiCUniversalVisibilityConverterExtension.
    /// </summary>
    public enum VisibilityConverterMode
    {
        /// <summary>
        /// true (or Visible) gives Hidden or Collapsed as the parameter says; anything else Visible.
        /// </summary>
        BoolToVisibilityInverter
    }
}
