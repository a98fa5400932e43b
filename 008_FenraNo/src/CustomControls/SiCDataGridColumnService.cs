/*
 * Declares three attached properties for DataGridColumn objects, none with a change callback, so
 * setting them here changes nothing by itself. Their effect depends entirely on templates or code
 * that read them. PreventVisualSelection and IsSortedByViewModel default to false. SortCommand has
 * no metadata, so its default is null.
 */
namespace FenraNo.CustomControls
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

	/// <summary>
	/// Stellt ein Service für die Datagridstelle dar.
	/// </summary>
    public static class SiCDataGridColumnService
    {
		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> PreventVisualSelection.
		/// </summary>
        public static readonly DependencyProperty PreventVisualSelectionProperty =
            DependencyProperty.RegisterAttached("PreventVisualSelection", typeof(bool), typeof(SiCDataGridColumnService), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The cast cannot fail on null because the property is registered as bool with default
        /// false.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(DataGridColumn))]
        [Category("Evvovik")]
        [Description("Gibt einen Wert zurück, der festlegt, ob die Selektion einer Zelle innerhalb der Column visuell untermalt werden soll.")]
        public static bool GetPreventVisualSelection(DataGridColumn obj)
        {
            return (bool)obj.GetValue(PreventVisualSelectionProperty);
        }

        public static void SetPreventVisualSelection(DataGridColumn obj, bool value)
        {
            obj.SetValue(PreventVisualSelectionProperty, value);
        }

		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> IsSortedByViewModel.
		/// </summary>
        public static readonly DependencyProperty IsSortedByViewModelProperty =
            DependencyProperty.RegisterAttached("IsSortedByViewModel", typeof(bool), typeof(SiCDataGridColumnService), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Returns false unless set on the column. Nothing in this class links this flag to
        /// SortCommand; readers elsewhere must check both.
        /// </summary>
        [Category("Evvovik")]
        [AttachedPropertyBrowsableForType(typeof(DataGridColumn))]
        [Description("Gibt einen Wert zurück, der festlegt, ob die Sortierung vom ViewModel selbst übernommen werden soll.")]
        public static bool GetIsSortedByViewModel(DataGridColumn obj)
        {
            return (bool)obj.GetValue(IsSortedByViewModelProperty);
        }

        public static void SetIsSortedByViewModel(DataGridColumn obj, bool value)
        {
            obj.SetValue(IsSortedByViewModelProperty, value);
        }
        
		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> SortCommand.
		/// </summary>
        public static readonly DependencyProperty SortCommandProperty =
            DependencyProperty.RegisterAttached("SortCommand", typeof(System.Windows.Input.ICommand), typeof(SiCDataGridColumnService));

        /// <summary>
        /// Returns null unless set. Nothing here executes the command or queries CanExecute, so a
        /// caller must check for null before invoking it.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(DataGridColumn))]
        [Category("Evvovik")]
        [Description("Gibt ein Command zurück, welches ausgelöst wird, wenn die Sortierung gänzlich im ViewModel geschehen soll also, wenn IsSortedByViewModel True ist.")]
        public static System.Windows.Input.ICommand GetSortCommand(DataGridColumn obj)
        {
            return (System.Windows.Input.ICommand)obj.GetValue(SortCommandProperty);
        }

        /// <summary>
        /// Stores the command on the column only; no sorting is triggered by the set itself.
        /// </summary>
        public static void SetSortCommand(DataGridColumn obj, System.Windows.Input.ICommand value)
        {
            obj.SetValue(SortCommandProperty, value);
        }
    }
}
