using System.Windows.Controls;

namespace FenraNo
{
    /// <summary>
    /// Common base of the scroll viewers that differ only in their default template (huge, small
    /// or no scroll buttons).
    /// </summary>
    public class SiCScrollViewerBase : ScrollViewer
    {
    }
}
