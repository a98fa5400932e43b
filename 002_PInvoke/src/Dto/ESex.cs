namespace Dto
{
  /// <summary>
  /// Sex of a patient; the DTOs default to Unknown.
  /// </summary>
  public enum ESex
  {
    Unknown = 0
  }
}
