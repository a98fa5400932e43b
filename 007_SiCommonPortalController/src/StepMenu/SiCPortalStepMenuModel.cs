/*
 * Step menu model that adds a StepMenuPriority dependency property, defaulting to Normal, to the
 * generic step menu proxy keyed by the portal's item functions.
 */
using FenraNo.StepMenu;
using System.Windows;
using SiCommonPortalInterface;

namespace SiCommonPortalController.StepMenu
{
  public class SiCPortalStepMenuModel : SiCStepMenuProxy<SiEPortalStepMenuItemFunction>
  {
    public SiEStepMenuPriorities StepMenuPriority
    {
      get { return (SiEStepMenuPriorities)GetValue(StepMenuPriorityProperty); }
      set { SetValue(StepMenuPriorityProperty, value); }
    }

    /// <summary>
    /// Registered as a dependency property, so bindings and styles can set it.
    /// </summary>
    public static readonly DependencyProperty StepMenuPriorityProperty =
        DependencyProperty.Register("StepMenuPriority", typeof(SiEStepMenuPriorities), typeof(SiCPortalStepMenuModel),
            new FrameworkPropertyMetadata(SiEStepMenuPriorities.Normal));

  }
}
