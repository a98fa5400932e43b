using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Class that represents a SiCDataGrid-Columns with Action-Handling.
    /// </summary>
    public abstract class SiCDataGridActionColumn : DataGridColumn, SiISortedCommandParameter, SiIDataGridColumn
    {
        #region FieldConstantsEvents

        #region PropertyConstants

        /// <summary>
        /// Representing the PropertyName of 'Command'.
        /// </summary>
        public const string PropCommand = "Command";

        /// <summary>
        /// Representing the PropertyName of 'IsVisible'.
        /// </summary>
        public const string PropIsVisible = "IsVisible";

        /// <summary>
        /// Representing the PropertyName of 'Description'.
        /// </summary>
        public const string PropDescription = "Description";

        /// <summary>
        /// Representing the PropertyName of 'ContentGeometry'.
        /// </summary>
        public const string PropContentGeometry = "ContentGeometry";

        /// <summary>
        /// Representing the PropertyName of 'CommandBinding'.
        /// </summary>
        public const string PropCommandBinding = "CommandBinding";

        /// <summary>
        /// Representing the PropertyName of 'CommandParameterBinding'.
        /// </summary>
        public const string PropCommandParameterBinding = "CommandParameterBinding";

        /// <summary>
        /// Representing the PropertyName of 'HasAdditionalActionOnTheRight'.
        /// </summary>
        public const string PropHasAdditionalActionOnTheRight = "HasAdditionalActionOnTheRight";

        /// <summary>
        /// Representing the PropertyName of 'IsVisibleBinding'.
        /// </summary>
        public const string PropIsVisibleBinding = "IsVisibleBinding";

        /// <summary>
        /// Representing the PropertyName of 'DescriptionBinding'.
        /// </summary>
        public const string PropDescriptionBinding = "DescriptionBinding";

        /// <summary>
        /// Representing the PropertyName of 'ContentGeometryBinding'.
        /// </summary>
        public const string PropContentGeometryBinding = "ContentGeometryBinding";

        /// <summary>
        /// Representing the PropertyName of 'HasAdditionalActionOnTheRightBinding'.
        /// </summary>
        public const string PropHasAdditionalActionOnTheRightBinding = "HasAdditionalActionOnTheRightBinding";
        #endregion

        #region FieldConstants

        /// <summary>
        /// Each binding field holds the template used when a cell's content is generated, so
        /// changing one affects only cells generated afterwards, not cells already on screen.
        /// </summary>
        private BindingBase _commandBinding;
        private BindingBase _commandParameterBinding;
        private BindingBase _isVisibleBinding;
        private BindingBase _descriptionBinding;
        private BindingBase _contentGeometryBinding;
        private BindingBase _hasAdditionalActionOnTheRightBinding;

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Represents the underlying <see cref="DependencyProperty"/> for the <see cref="Description"/> property.
        /// </summary>
        /// <returns>The underlying DependencyProperty.</returns>
        public static readonly DependencyProperty DescriptionProperty =
                DependencyProperty.Register(
                    PropDescription,
                    typeof(string),
                    typeof(SiCDataGridActionColumn));

        /// <summary>
        /// Represents the underlying <see cref="DependencyProperty"/> for the <see cref="ContentGeometry"/> property.
        /// </summary>
        /// <returns>The underlying DependencyProperty.</returns>
        public static readonly DependencyProperty ContentGeometryProperty =
                DependencyProperty.Register(
                    PropContentGeometry,
                    typeof(Geometry),
                    typeof(SiCDataGridActionColumn));

        /// <summary>
        /// Represents the underlying <see cref="DependencyProperty"/> for the <see cref="HasAdditionalActionOnTheRight"/> property.
        /// </summary>
        /// <returns>The underlying DependencyProperty.</returns>
        public static readonly DependencyProperty HasAdditionalActionOnTheRightProperty =
                DependencyProperty.Register(
                    PropHasAdditionalActionOnTheRight,
                    typeof(bool),
                    typeof(SiCDataGridActionColumn),
                    new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the IsGripperHitTestVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty IsGripperHitTestVisibleProperty =
            DependencyProperty.Register("IsGripperHitTestVisible", 
            typeof(bool),
            typeof(SiCDataGridActionColumn),
            new FrameworkPropertyMetadata(false));

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the command binding valid for all the cells of the column.
        /// </summary>
        [DefaultValue(null)]
        public virtual BindingBase CommandBinding
        {
            // Returns the stored binding template itself, not a value produced by it.
            get
            {
                return _commandBinding;
            }
            set
            {
                // Reference comparison: assigning the same instance again raises no change
                // notification.
                if (_commandBinding != value)
                {
                    // The old binding is captured before the field is overwritten so that the
                    // change hook receives both values.
                    BindingBase oldBinding = _commandBinding;
                    _commandBinding = value;
                    OnCommandBindingChanged(oldBinding, _commandBinding);
                }
            }
        }

        /// <summary>
        /// Gets or sets the command parameter binding valid for all the cells of the column.
        /// </summary>
        [DefaultValue(null)]
        public virtual BindingBase CommandParameterBinding
        {
            // Returns the stored binding template; null means generated buttons get no command
            // parameter binding.
            get
            {
                return _commandParameterBinding;
            }
            set
            {
                // Reference comparison, so reassigning the same instance does not call the change
                // hook.
                if (_commandParameterBinding != value)
                {
                    BindingBase oldBinding = _commandParameterBinding;
                    _commandParameterBinding = value;
                    OnCommandParameterBindingChanged(oldBinding, _commandParameterBinding);
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility binding valid for all the cells of the column.
        /// </summary>
        [DefaultValue(null)]
        public virtual BindingBase IsVisibleBinding
        {
            // Null means generated cell content keeps its default visibility.
            get
            {
                return _isVisibleBinding;
            }
            set
            {
                // Only a different instance triggers the change hook.
                if (_isVisibleBinding != value)
                {
                    BindingBase oldBinding = _isVisibleBinding;
                    _isVisibleBinding = value;
                    OnIsVisibleBindingChanged(oldBinding, _isVisibleBinding);
                }
            }
        }

        /// <summary>
        /// Gibt zurück oder setzt die Beschreibung der Action, die als ToolTip dargestellt werden soll. 
        /// Wird von <see cref="SiCDataGridActionColumn.DescriptionBinding"/> überschrieben.
        /// </summary>
        [Description("Gibt zurück oder setzt die Beschreibung der Action, die als ToolTip dargestellt werden soll. Wird von DescriptionBinding überschrieben."), Browsable(true),Category("Evvovik")]
        public string Description
        {
           // Used only when DescriptionBinding is null; a non-null DescriptionBinding replaces
           // this value for every cell.
           get { return (string)GetValue(DescriptionProperty); }
           set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the binding for the description of the cell. Overrides the Description property.
        /// </summary>
        [DefaultValue(null)]
        public virtual BindingBase DescriptionBinding
        {
            // When non-null, this takes precedence over the Description property for every
            // generated cell.
            get
            {
                return _descriptionBinding;
            }
            set
            {
                // Reference comparison, so setting the same instance again is a no-op.
                if (_descriptionBinding != value)
                {
                    BindingBase oldBinding = _descriptionBinding;
                    _descriptionBinding = value;
                    OnDescriptionBindingChanged(oldBinding, _descriptionBinding);
                }
            }
        }

        /// <summary>
        /// Gets or sets the binding for the geometry content of the action element.
        /// </summary>
        [DefaultValue(null)]
        public virtual BindingBase ContentGeometryBinding
        {
            // When non-null, this takes precedence over the ContentGeometry property for every
            // generated cell.
            get
            {
                return _contentGeometryBinding;
            }
            set
            {
                // Only a different instance triggers the change hook.
                if (_contentGeometryBinding != value)
                {
                    BindingBase oldBinding = _contentGeometryBinding;
                    _contentGeometryBinding = value;
                    OnContentGeometryBindingChanged(oldBinding, _contentGeometryBinding);
                }
            }
        }

        /// <summary>
        /// Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll.
        /// Diese Geometry wird nur angezeigt wenn die Property Content leer ist. Wird von <see cref="SiCDataGridActionColumn.ContentGeometryBinding"/> überschrieben.
        /// </summary>
        [Description("Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll. Diese Geometry wird nur angezeigt wenn die Property Content leer ist. Wird von ContentGeometryBinding überschrieben."), Browsable(true), Category("Evvovik")]
        public Geometry ContentGeometry
        {
           // Used only when ContentGeometryBinding is null.
           get { return (Geometry)GetValue(ContentGeometryProperty); }
           set { SetValue(ContentGeometryProperty, value); }
        }

        /// <summary>
        /// Gets or sets the binding for the HasAdditionalActionOnTheRight value.
        /// </summary>
        [DefaultValue(null)]
        public virtual BindingBase HasAdditionalActionOnTheRightBinding
        {
            // When non-null, this replaces the column-level HasAdditionalActionOnTheRight value
            // for the right separator of each row.
            get
            {
                return _hasAdditionalActionOnTheRightBinding;
            }
            set
            {
                // Reference comparison, so reassigning the same instance does not notify.
                if (_hasAdditionalActionOnTheRightBinding != value)
                {
                    BindingBase oldBinding = _hasAdditionalActionOnTheRightBinding;
                    _hasAdditionalActionOnTheRightBinding = value;
                    OnHasAdditionalActionOnTheRightBindingChanged(oldBinding, _hasAdditionalActionOnTheRightBinding);
                }
            }
        }


        /// <summary>
        /// Gibt einen Wert zurück, der festlegt, ob eine weitere Aktion rechts neben dieser liegt.
        /// </summary>
        [Browsable(true), Description("Gibt einen Wert zurück, der festlegt, ob eine weitere Aktion rechts neben dieser liegt."), Category("Evvovik")]
        public bool HasAdditionalActionOnTheRight
        {
          // The default false means generated content shows the right separator unless this is set
          // to true or a binding overrides it.
          get { return (bool)GetValue(HasAdditionalActionOnTheRightProperty); }
          // The setter is internal, so only code in this assembly can mark a neighbouring action.
          internal set { SetValue(HasAdditionalActionOnTheRightProperty, value); }
        }

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der festlegt, ob der Gripper für die Spalte HitTestVisible sein darf oder nicht.
        /// </summary>
        [Description("Gibt zurück oder setzt einen Wert, der festlegt, ob der Gripper für die Spalte HitTestVisible sein darf oder nicht."), Browsable(true), Category("Evvovik")]
        public bool IsGripperHitTestVisible
        {
            // Unlike the checkbox column, this defaults to false, so action columns start with a
            // gripper that is not hit-test visible.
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

        static SiCDataGridActionColumn()
        {
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SiCDataGridActionColumn class.
        /// </summary>
        public SiCDataGridActionColumn()
        {
            // Reordering stays allowed while resizing and sorting are switched off, because an
            // action column has no sortable value and a fixed size.
            this.CanUserReorder = true;
            this.CanUserResize = false;
            this.CanUserSort = false;

            // define minimum width and mimic fixed width setting (preventing resize of column)
            this.MinWidth = 48d;
            // With MinWidth equal to MaxWidth, the width is pinned at 48 even if something changes
            // CanUserResize or Width later.
            this.MaxWidth = 48d;

            //Setting PreventVisualSelectionProperty for special Handling of Visual-Selection
            SetValue(SiCDataGridColumnService.PreventVisualSelectionProperty, true);
        }

        #endregion

        #region Methods

        #region GenerateElementOverride

        /// <summary>
        /// Called when a DataGridCellContent is generated for a column.
        /// </summary>
        /// <param name="cell">The column for which to generate a DataGridCellContent.</param>
        /// <param name="dataItem">The panel to which the DataGridCellContent is loaded.</param>
        /// <returns>A new DataGridCellContent to be loaded into the specified DataGridCell.</returns>
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // Display and editing share the same control, so entering edit mode does not change
            // what the cell shows.
            return GenerateActionControl();
        }

        /// <summary>
        /// Called when a DataGridCellContent is generated for editing a column.
        /// </summary>
        /// <param name="cell">The column for which to edit a DataGridCellContent.</param>
        /// <param name="dataItem">The panel to which the DataGridCellContent is loaded.</param>
        /// <returns>A new DataGridCellContent to be loaded into the specified DataGridCell.</returns>
        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            // This is the same control as in GenerateElement, so the cell looks identical while
            // editing.
            return GenerateActionControl();
        }

        #endregion

        #region GenerateActionControl
        /// <summary>
        /// Creates a new editing action control.
        /// </summary>
        /// <returns>A new action control.</returns>
        protected abstract FrameworkElement GenerateActionControl();

        #endregion

        #region Bindings OnChanged
        /// <summary>
        /// Is called if <see cref="SiCDataGridActionColumn.IsVisibleBinding"/> is changed.
        /// </summary>
        protected virtual void OnIsVisibleBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            // Derived classes that override these hooks must call the base method, or
            // PropertyChanged is not raised for the binding property.
            NotifyPropertyChanged(PropIsVisibleBinding);
        }

        /// <summary>
        /// Is called if <see cref="SiCDataGridActionColumn.CommandBinding"/> is changed.
        /// </summary>
        protected virtual void OnCommandBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            // Only the property name is reported; the old and new bindings are not passed along.
            NotifyPropertyChanged(PropCommandBinding);
        }

        /// <summary>
        /// Is called if <see cref="SiCDataGridActionColumn.CommandParameterBinding"/> is changed.
        /// </summary>
        protected virtual void OnCommandParameterBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            NotifyPropertyChanged(PropCommandParameterBinding);
        }

        /// <summary>
        /// Is called if <see cref="SiCDataGridActionColumn.DescriptionBinding"/> is changed.
        /// </summary>
        protected virtual void OnDescriptionBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            NotifyPropertyChanged(PropDescriptionBinding);
        }

        /// <summary>
        /// Is called if <see cref="SiCDataGridActionColumn.ContentGeometryBinding"/> is changed.
        /// </summary>
        protected virtual void OnContentGeometryBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            NotifyPropertyChanged(PropContentGeometryBinding);
        }

        /// <summary>
        /// Is called if <see cref="SiCDataGridActionColumn.HasAdditionalActionOnTheRightBinding"/> is changed.
        /// </summary>
        protected virtual void OnHasAdditionalActionOnTheRightBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            NotifyPropertyChanged(PropHasAdditionalActionOnTheRightBinding);
        }
        #endregion OnChanged

        #endregion

        #region PartICellHeaderAccessEventHandler

        /// <summary>
        /// The interface members forward to the inherited DataGridColumn members, so sort state set
        /// through the interface is the column's own SortDirection.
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
            // Writes straight to the column's SortDirection, which changes the sort indicator the
            // grid shows for this column.
            set { this.SortDirection = value; }
        }

        #endregion
    }
}
