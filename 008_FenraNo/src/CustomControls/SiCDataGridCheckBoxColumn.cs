using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Class that represents a SiCDataGrid-CheckBoxColumns.
    /// </summary>
    public class SiCDataGridCheckBoxColumn : DataGridCheckBoxColumn, SiISortedCommandParameter, SiIDataGridColumn
    {
        #region Fields

        /// <summary>
        /// Identifies the IsGripperHitTestVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty IsGripperHitTestVisibleProperty =
            DependencyProperty.Register("IsGripperHitTestVisible", 
            typeof(bool), 
            typeof(SiCDataGridCheckBoxColumn),      
            new FrameworkPropertyMetadata(true));

        #endregion

        #region Properties

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der festlegt, ob der Gripper für die Spalte HitTestVisible sein darf oder nicht.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt, ob der Gripper für die Spalte HitTestVisible sein darf oder nicht.")]
        public bool IsGripperHitTestVisible
        {
            // Unlike action columns, this defaults to true, so the checkbox column's gripper is
            // hit-test visible unless turned off.
            get
            {
                return (bool)GetValue(IsGripperHitTestVisibleProperty);
            }
            set
            {
                SetValue(IsGripperHitTestVisibleProperty, value);
            }
        }

        #endregion

        static SiCDataGridCheckBoxColumn()
        {
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SiCDataGridCheckBoxColumn class.
        /// </summary>
        public SiCDataGridCheckBoxColumn()
        {
        }

        #endregion

        #region Methods

        #region GenerateElementOverride

        /// <summary>
        /// An SiCCheckBox that already sits in the cell is reused, so switching between display and
        /// editing keeps the same control.
        /// </summary>
        private SiCCheckBox GenerateCheckBox(bool isEditing, DataGridCell cell)
        {
            SiCCheckBox newEditingElement = cell != null ? cell.Content as SiCCheckBox : null;
            if (newEditingElement == null)
            {
                newEditingElement = new SiCCheckBox();
            }

            //Set IsThreeState of cell
            newEditingElement.IsThreeState = IsThreeState;                    

            //Change default to match corporate identity patterns
            newEditingElement.IsContentQuadratic = true;
            // The fixed style settings are applied before ApplyStyle, so an ElementStyle or
            // EditingElementStyle can still override them.
            newEditingElement.StylePattern = SiEStylePatternCheckBox.BevelSmall;
            newEditingElement.SetValue(ServiceElement.SiCFrameworkElementService.PreventVisualEnabledStackingProperty, true);

            SiCDataGridHelper.ApplyStyle(isEditing, true, newEditingElement, EditingElementStyle, ElementStyle);
            // The column's Binding drives IsChecked; with a null Binding, what happens depends on
            // SiCDataGridHelper.
            SiCDataGridHelper.ApplyBinding(newEditingElement, ToggleButton.IsCheckedProperty, Binding);

            return newEditingElement;
        }

        /// <summary>
        /// Called when a SiCDataGridCellContent is generated for a column.
        /// </summary>
        /// <param name="cell">The column for which to generate a SiCDataGridCellContent.</param>
        /// <param name="dataItem">The panel to which the SiCDataGridCellContent is loaded.</param>
        /// <returns>A new SiCDataGridCellContent to be loaded into the specified SiCDataGridCell.</returns>
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // Passing false selects ElementStyle rather than EditingElementStyle.
            return GenerateCheckBox(false, cell);
        }

        /// <summary>
        /// Called when a SiCDataGridCellContent is generated for editing a column.
        /// </summary>
        /// <param name="cell">The column for which to edit a SiCDataGridCellContent.</param>
        /// <param name="dataItem">The panel to which the SiCDataGridCellContent is loaded.</param>
        /// <returns>A new SiCDataGridCellContent to be loaded into the specified SiCDataGridCell.</returns>
        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            // Passing true selects EditingElementStyle.
            return GenerateCheckBox(true, cell);
        }
        #endregion

        #endregion

        #region PartICellHeaderAccessEventHandler

        /// <summary>
        /// These forward to the inherited DataGridColumn members, as in SiCDataGridActionColumn.
        /// </summary>
        object SiISortedCommandParameter.Header
        {
            get { return this.Header; }
        }

        string SiISortedCommandParameter.SortMemberPath
        {
            get { return this.SortMemberPath; }
        }

        ListSortDirection? SiISortedCommandParameter.SortDirection
        {
            get { return this.SortDirection; }
            // Setting the value here changes the sort indicator the grid shows for this column.
            set { this.SortDirection = value; }
        }

        #endregion
    }
}
