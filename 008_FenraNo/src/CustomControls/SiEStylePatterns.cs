namespace FenraNo.CustomControls
{
    // The visual patterns of the controls; the default styles (Themes/Generic.xaml) choose their
    // look by these values.

    public enum SiEStylePatternButton
    {
        Default
    }

    public enum SiEStylePatternCheckBox
    {
        Default,
        BevelSmall
    }

    public enum SiEStylePatternComboBox
    {
        Default
    }

    public enum SiEStylePatternToggleButton
    {
        Default
    }

    public enum SiEStylePatternRadioButton
    {
        Default
    }

    public enum SiEStylePatternTextBox
    {
        Default
    }

    public enum SiEStylePatternToggleButtonContainer
    {
        Default
    }

    public enum SiEMasterDetailControlHeaderItemStylePattern
    {
        Default,
        Button,
        ToggleButton,
        TextBox
    }
}
