using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using FenraNo.Helpers;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// The data grid that hosts the SiC columns: it makes SiCDataGridRows, tells each column
    /// header its neighbours and each action column whether another action column follows, and
    /// hands the sorting of a column marked IsSortedByViewModel to that column's SortCommand.
    /// </summary>
    public class SiCDataGrid : DataGrid
    {
        /// <summary>
        /// The name under which a column's position is kept (see ColumnInfo).
        /// </summary>
        public static readonly DependencyProperty ColumnNameProperty =
            DependencyProperty.RegisterAttached("ColumnName", typeof(string), typeof(SiCDataGrid), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Inherited by the column headers: the last column's gripper then ignores a double-click.
        /// </summary>
        public static readonly DependencyProperty PreventDoubleClickOnLastColumnProperty =
            DependencyProperty.RegisterAttached("PreventDoubleClickOnLastColumn", typeof(bool), typeof(SiCDataGrid),
                                                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(DataGridColumn))]
        [Category("Evvovik")]
        public static string GetColumnName(DependencyObject obj) { return (string)obj.GetValue(ColumnNameProperty); }
        public static void SetColumnName(DependencyObject obj, string value) { obj.SetValue(ColumnNameProperty, value); }

        [Category("Evvovik")]
        public static bool GetPreventDoubleClickOnLastColumn(DependencyObject obj) { return (bool)obj.GetValue(PreventDoubleClickOnLastColumnProperty); }
        public static void SetPreventDoubleClickOnLastColumn(DependencyObject obj, bool value) { obj.SetValue(PreventDoubleClickOnLastColumnProperty, value); }

        static SiCDataGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCDataGrid), new FrameworkPropertyMetadata(typeof(SiCDataGrid)));
        }

        public SiCDataGrid()
        {
            Columns.CollectionChanged += (sender, args) => UpdateNeighbours();
            Loaded += (sender, args) => UpdateNeighbours();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SiCDataGridRow();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is SiCDataGridRow;
        }

        protected override void OnColumnReordered(DataGridColumnEventArgs e)
        {
            base.OnColumnReordered(e);
            UpdateNeighbours();
        }

        /// <summary>
        /// A column sorted by the view model gets no sorting of the view: its SortCommand receives
        /// the column (SiISortedCommandParameter), which sets the new SortDirection.
        /// </summary>
        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            DataGridColumn column = eventArgs.Column;
            if (SiCDataGridColumnService.GetIsSortedByViewModel(column))
            {
                eventArgs.Handled = true;
                ICommand command = SiCDataGridColumnService.GetSortCommand(column);
                object parameter = column as SiISortedCommandParameter ?? (object)column;
                if (command != null && command.CanExecute(parameter))
                    command.Execute(parameter);
                return;
            }
            base.OnSorting(eventArgs);
        }

        /// <summary>
        /// Sets, in display order of the visible columns, each action column's
        /// HasAdditionalActionOnTheRight and each header's previous and next column and first and
        /// last place.
        /// </summary>
        internal void UpdateNeighbours()
        {
            var columns = Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).ToList();
            for (int i = 0; i < columns.Count; i++)
            {
                var actionColumn = columns[i] as SiCDataGridActionColumn;
                if (actionColumn != null)
                    actionColumn.HasAdditionalActionOnTheRight = i + 1 < columns.Count && columns[i + 1] is SiCDataGridActionColumn;
            }

            foreach (SiCDataGridColumnHeader header in SiCVisualTreeTools.GetChildrenRecursive(this).OfType<SiCDataGridColumnHeader>())
            {
                int index = header.Column == null ? -1 : columns.IndexOf(header.Column);
                header.PreviousColumn = index > 0 ? columns[index - 1] as SiIDataGridColumn : null;
                header.NextColumn = index >= 0 && index + 1 < columns.Count ? columns[index + 1] as SiIDataGridColumn : null;
                header.IsFirstItem = index == 0;
                header.IsLastItem = index >= 0 && index == columns.Count - 1;
            }
        }
    }

    /// <summary>
    /// The column header row of a SiCDataGrid's template: it makes SiCDataGridColumnHeaders.
    /// </summary>
    public class SiCDataGridColumnHeadersPresenter : DataGridColumnHeadersPresenter
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SiCDataGridColumnHeader();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is SiCDataGridColumnHeader;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            // The header is in the tree only after this returns.
            Dispatcher.BeginInvoke(new Action(() => SiCVisualTreeTools.FindParent<SiCDataGrid>(this, false)?.UpdateNeighbours()),
                                   System.Windows.Threading.DispatcherPriority.Loaded);
        }
    }
}
