namespace FenraNo.CustomControls
{
    /// <summary>
    /// The filtering a SiCTextBox applies to typed and pasted text.
    /// </summary>
    public enum SiEInputPatternTextBox
    {
        Default,
        IntOnly,
        FloatOnly
    }

    /// <summary>
    /// Where the user is in moving a SiCSlider's thumb.
    /// </summary>
    public enum SiESliderState
    {
        Unknown,
        Started,
        ValueChanged,
        Completed
    }

    /// <summary>
    /// How a SiCSeparatorTabShape fills the area beside its line.
    /// </summary>
    public enum SiESeparatorFillStrategy
    {
        None,
        Flat,
        FlatInvert,
        RadialGlow
    }

    /// <summary>
    /// The side a connector tab points to.
    /// </summary>
    public enum SiEConnectorDirection
    {
        None,
        Auto,
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// How a SiCDocumentViewer fits a loaded document.
    /// </summary>
    public enum SiEDocumentLoadBehavior
    {
        FitToPage,
        FitToWidth
    }

    /// <summary>
    /// The extra display on a SiCImageToggleButton.
    /// </summary>
    public enum SiEImageToggleButtonAddOn
    {
        None,
        Progress,
        ErrorProgress,
        Count
    }

    /// <summary>
    /// The notification a master/detail item shows.
    /// </summary>
    public enum SiEMasterDetailControlItemNotification
    {
        NoNotification
    }
}
