/*
 * Records a DataGrid column's name, taken from SiCDataGrid.ColumnNameProperty, and its display
 * index. Apply later moves the column back to that index, clamped to the last valid position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NLog.Common;

namespace FenraNo.CustomControls
{
    public struct ColumnInfo
    {
        public string Name;
        public int Index;

        public ColumnInfo(DataGridColumn column)
        {
            Name = column.GetValue(SiCDataGrid.ColumnNameProperty) as string;
            Index = column.DisplayIndex;
        }

        public void Apply(DataGridColumn column, int gridColumnCount)
        {
            if (column.DisplayIndex != Index)
            {
                // Example: with 3 columns, a stored Index of 5 becomes 2.
                var max = gridColumnCount == 0 ? 0 : gridColumnCount - 1;
                column.DisplayIndex = Index <= max ? Index : max;
            }
        }
    }
}
