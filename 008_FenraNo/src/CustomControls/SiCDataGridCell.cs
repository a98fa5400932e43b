using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// SiCControl-DataGridCell
    /// </summary>
    public class SiCDataGridCell : DataGridCell
    {
        #region Constructors

        static SiCDataGridCell()
        {
            // The default style key points at this type, so the theme must provide a style keyed
            // on SiCDataGridCell, or the cell gets no template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCDataGridCell), new FrameworkPropertyMetadata(typeof(SiCDataGridCell)));
        }

        /// <summary>
        /// Initializes a new instance of the SiCDataGridCell class.
        /// </summary>
        public SiCDataGridCell()
        {
        }

        #endregion
    }
}
