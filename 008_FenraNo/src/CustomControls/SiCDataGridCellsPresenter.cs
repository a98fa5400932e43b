using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using FenraNo.CustomControls.ServiceElement;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Class that represents a SiCDataGridCellsPresenter.
    /// </summary>
    public class SiCDataGridCellsPresenter : DataGridCellsPresenter
    {
        #region FieldConstantsEvents

        #region DependencyProperties

        /// <summary>
        /// Identifies the ColumnGapWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnGapWidthProperty =
            DependencyProperty.Register("ColumnGapWidth", typeof (double),
                                        typeof (SiCDataGridCellsPresenter),
                                        new FrameworkPropertyMetadata(0.0, null,
                                                                      ColumnGapWidthPropertyCoerceValue));

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gibt zurück oder setzt eine Breite, die zwischen letzter DataGrid-Zelle und DataGrid Außenbereich definiert ist. 
        /// Der Default ist 0.
        /// </summary>
        [Category("Evvovik"), Browsable(true), Description("Gibt zurück oder setzt eine Breite, die zwischen letzter DataGrid-Zelle und DataGrid Außenbereich definiert ist. Der Default ist 0.")]
        public double ColumnGapWidth
        {
            // The value is always the coerced result, never what was set, because the coercion
            // ignores the base value.
            get
            {
                return (double) GetValue(ColumnGapWidthProperty);
            }
            // The setter is private; the value changes only through CoerceValue calls in this
            // class.
            private set
            {
                SetValue(ColumnGapWidthProperty, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The base value is discarded and the gap is recomputed each time the property is coerced.
        /// </summary>
        private static object ColumnGapWidthPropertyCoerceValue(DependencyObject sender, object baseValue)
        {
            double newColumnGapWidth = (double) baseValue;
            SiCDataGridCellsPresenter dataGridCellsPresenter = sender as SiCDataGridCellsPresenter;
            if (dataGridCellsPresenter != null)
            {
                // This is reached whenever CoerceValue runs, on every size, visibility or items
                // change.
                newColumnGapWidth = dataGridCellsPresenter.ComputeColumnGapWidth();
            }
            return newColumnGapWidth;
        }

        #endregion

        static SiCDataGridCellsPresenter()
        {
            // The theme needs a style keyed on this type, or the presenter has no template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SiCDataGridCellsPresenter),
                                                     new FrameworkPropertyMetadata(typeof (SiCDataGridCellsPresenter)));
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SiCDataGridCellsPresenter class.
        /// </summary>
        public SiCDataGridCellsPresenter()
        {
            // A change in the presenter's own width changes the gap even when no cell changes.
            SizeChanged += SiCDataGridCellsPresenter_SizeChanged;
        }

        #endregion

        /// <summary>
        /// The gap is the width left after all visible cells, never negative. For example, with
        /// ActualWidth 500 and visible cells of 120, 200 and 48, the gap is 132; if the cells add
        /// up to more than 500, the gap is 0.
        /// </summary>
        private double ComputeColumnGapWidth()
        {
            double newGapWidth = 0;
            double columnsWidth = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                SiCDataGridCell item = Items[i] as SiCDataGridCell;
                if (item == null)
                {
                    // The items are usually column entries rather than cells, so the generated
                    // container is looked up instead.
                    item = ItemContainerGenerator.ContainerFromIndex(i) as SiCDataGridCell;
                }
                // Hidden cells and containers that have not been generated are left out of the
                // sum, so they increase the gap.
                if (item != null && item.IsVisible)
                {
                    columnsWidth += item.ActualWidth;
                }
            }

            newGapWidth = ActualWidth - columnsWidth;
            if (newGapWidth < 0)
            {
                // The gap is clamped at 0 when the columns overflow the presenter.
                newGapWidth = 0;
            }

            return newGapWidth;
        }

        #region DataGridCellCounstructor/Init

        /// <summary>
        ///  When implemented in a derived class, returns class-specific hit testing behavior.
        /// </summary>
        /// <param name="item">
        /// The item to test for hit testing behavior.
        /// </param>
        /// <returns>
        /// true if the element is a DataGridCell, otherwise false.
        /// </returns>
        protected override Boolean IsItemItsOwnContainerOverride(Object item)
        {
            // Only SiCDataGridCell counts as its own container, so plain DataGridCell items get
            // wrapped in a new container.
            return (item is SiCDataGridCell);
        }

        /// <summary>
        ///  When implemented in a derived class, creates or identifies the element that is used to display 
        /// the given item.
        /// </summary>
        /// <returns>
        /// A SiCDataGridCell or derived type.
        /// </returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SiCDataGridCell();
        }

        /// <summary>
        /// Called when the generator prepares the specified container to display the specified item.
        /// </summary>
        /// <param name="element">The container to display the specified item.</param>
        /// <param name="item">The item to display in the container.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // The base runs first, so the cell is already prepared when the size and visibility
            // handlers are attached.
            base.PrepareContainerForItemOverride(element, item);
            var cell = element as SiCDataGridCell;
            if (cell != null)
            {
                cell.SetValue(SiCFrameworkElementService.PreventVisualEnabledStackingProperty, true);
                // Each size or visibility change of a cell recomputes the gap, and
                // ClearContainerForItemOverride detaches both handlers.
                cell.SizeChanged += SiCDataGridCell_SizeChanged;
                cell.IsVisibleChanged += SiCDataGridCell_IsVisibleChanged;
            }
        }

        /// <summary>
        ///  When overridden in a derived class, raises the ItemsChanged event.
        /// </summary>
        /// <param name="e">
        /// Arguments associated with the change in the underlying items collection.
        /// </param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // This runs after the base call, so any generated containers are in place before the
            // widths are summed.
            this.CoerceValue(ColumnGapWidthProperty);
        }

        /// <summary>
        /// Undoes the effects of the PrepareContainerForItemOverride method.
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item in the specified element.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Detaching both handlers stops a released container from still forcing gap
            // recalculation.
            base.ClearContainerForItemOverride(element, item);
            var cell = element as SiCDataGridCell;
            if (cell != null)
            {
                cell.SizeChanged -= SiCDataGridCell_SizeChanged;
                cell.IsVisibleChanged -= SiCDataGridCell_IsVisibleChanged;
            }
        }

        #endregion

        private void SiCDataGridCellsPresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.CoerceValue(ColumnGapWidthProperty);
        }

        private void SiCDataGridCell_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.CoerceValue(ColumnGapWidthProperty);
        }

        private void SiCDataGridCell_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.CoerceValue(ColumnGapWidthProperty);
        }
    }
}
