using System.Windows;

namespace FenraNo.Msg
{
    /// <summary>
    /// A question with OK and Cancel, shown as soon as it is created.
    /// </summary>
    public class SiCQuestionOkCancel
    {
        public SiCQuestionOkCancel(string question)
        {
            MessageBox.Show(question, string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question);
        }
    }
}
