using System;
using System.ComponentModel;
using System.Windows;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// A column as handed to a SiCDataGridColumnService.SortCommand when the view model sorts: it
    /// reads the header and sort path and sets the new direction.
    /// </summary>
    public interface SiISortedCommandParameter
    {
        object Header { get; }
        string SortMemberPath { get; }
        ListSortDirection? SortDirection { get; set; }
    }

    /// <summary>
    /// A column of a SiCDataGrid, as its neighbour headers see it.
    /// </summary>
    public interface SiIDataGridColumn
    {
        bool IsGripperHitTestVisible { get; set; }
    }

    /// <summary>
    /// An element that SiCConnectorService points at the centre of its source.
    /// </summary>
    public interface SiIConnectorTarget
    {
        Point ConnectorPoint { get; set; }

        event EventHandler Disconnected;

        event EventHandler PositionChanged;
    }

    // The data contexts of the master/detail editor and its parts.

    public interface SiIMasterDetailEditor
    {
    }

    public interface SiIMasterDetailControl
    {
    }

    public interface SiIMasterDetailControlHeader
    {
    }

    public interface SiIMasterDetailControlHeaderItem
    {
    }

    public interface SiIMasterDetailControlHeaderItemButton : SiIMasterDetailControlHeaderItem
    {
    }

    public interface SiIMasterDetailControlHeaderItemToggleButton : SiIMasterDetailControlHeaderItem
    {
    }

    public interface SiIMasterDetailControlHeaderItemTextBox : SiIMasterDetailControlHeaderItem
    {
    }

    public interface SiIMasterDetailControlItem
    {
    }
}
