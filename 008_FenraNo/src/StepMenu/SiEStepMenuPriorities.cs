namespace FenraNo.StepMenu
{
    /// <summary>
    /// Priority of a step menu.
    /// </summary>
    public enum SiEStepMenuPriorities
    {
        Normal
    }
}
