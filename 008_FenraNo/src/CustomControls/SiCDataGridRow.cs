using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// The row of a SiCDataGrid; its default template lays the cells out in a
    /// SiCDataGridCellsPresenter, and the action columns size their cell content to it.
    /// </summary>
    public class SiCDataGridRow : DataGridRow
    {
        static SiCDataGridRow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCDataGridRow), new FrameworkPropertyMetadata(typeof(SiCDataGridRow)));
        }
    }
}
