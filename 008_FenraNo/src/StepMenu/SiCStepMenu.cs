using System.Windows.Controls;

namespace FenraNo.StepMenu
{
    /// <summary>
    /// The step menu control; owner type of the step menu's ComponentResourceKeys in
    /// SiCResourceKeys.
    /// </summary>
    public class SiCStepMenu : Control
    {
    }
}
