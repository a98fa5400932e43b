namespace FenraNo.CustomControls
{
    /// <summary>
    /// The vertical edges at which an element can be resized.
    /// </summary>
    public enum SiEHorizontalResizeModes
    {
        None,
        Right
    }

    /// <summary>
    /// The horizontal edges at which an element can be resized.
    /// </summary>
    public enum SiEVerticalResizeModes
    {
        None,
        Bottom
    }

    /// <summary>
    /// The corners at which an element can be resized.
    /// </summary>
    public enum SiEDiagonalResizeModes
    {
        None,
        BottomRight
    }

    /// <summary>
    /// The edge or corner a SiCResizeThumb sits on.
    /// </summary>
    public enum SiEResizeThumbLocation
    {
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
