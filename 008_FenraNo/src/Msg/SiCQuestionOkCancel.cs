using System.Windows;

namespace FenraNo.Msg
{
  /// <summary>
  /// A question with OK and Cancel, shown as soon as it is created; the answer is kept in Result.
  /// </summary>
  public class SiCQuestionOkCancel
  {
    public SiCQuestionOkCancel(string question)
    {
      Result = MessageBox.Show(question, string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK;
    }

    public bool Result { get; }
  }
}
