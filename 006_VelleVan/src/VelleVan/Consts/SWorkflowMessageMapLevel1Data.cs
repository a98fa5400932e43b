/*
 * Serializable record naming a workflow element, whether its window is enabled, and its optional
 * visibility.
 */
using System;

namespace VelleVan.Consts
{
  [Serializable()]
  public class SWorkflowMessageMapLevel1Data
  {
    public EWorkflowMessageMapLevel1 eElement;
    public Boolean bEnableWindow;
    public Nullable<bool> isVisible;
  }
}
