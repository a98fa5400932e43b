/*
 * Compile-time flag, false here; readers compile its value into themselves.
 */
namespace VelleVan.Consts
{
  public sealed class Build
  {
    public const bool IsGcsDevelopmentVersion = false;
  }
}
