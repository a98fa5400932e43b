using System.Windows.Controls.Primitives;

namespace FenraNo.CustomControls.Primitives
{
    /// <summary>
    /// The thumb of the SiC controls, e.g. the column header's resize gripper.
    /// </summary>
    public class SiCThumb : Thumb
    {
    }
}
