using System.Windows;
using System.Windows.Data;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// What the SiC data grid columns do alike when they build a cell's element.
    /// </summary>
    public static class SiCDataGridHelper
    {
        /// <summary>
        /// Binds the property, or clears its binding for a null binding.
        /// </summary>
        public static void ApplyBinding(DependencyObject target, DependencyProperty property, BindingBase binding)
        {
            if (binding != null)
                BindingOperations.SetBinding(target, property, binding);
            else
                BindingOperations.ClearBinding(target, property);
        }

        /// <summary>
        /// Gives the cell's element the column's value; a value the column leaves at its default is
        /// cleared, so the element's style decides.
        /// </summary>
        public static void SyncColumnProperty(DependencyObject column, DependencyObject content, DependencyProperty contentProperty, DependencyProperty columnProperty)
        {
            if (DependencyPropertyHelper.GetValueSource(column, columnProperty).BaseValueSource == BaseValueSource.Default)
                content.ClearValue(contentProperty);
            else
                content.SetValue(contentProperty, column.GetValue(columnProperty));
        }

        /// <summary>
        /// Sets the element's style: the editing style while editing (or, when there is none and
        /// defaultToElementStyle, the normal style), else the normal style; none clears it.
        /// </summary>
        public static void ApplyStyle(bool isEditing, bool defaultToElementStyle, FrameworkElement element, Style editingStyle, Style style)
        {
            Style chosen = isEditing ? (editingStyle ?? (defaultToElementStyle ? style : null)) : style;
            if (chosen != null)
                element.Style = chosen;
            else
                element.ClearValue(FrameworkElement.StyleProperty);
        }

        /// <summary>
        /// Whether the binding only reads its source (OneWay or OneTime).
        /// </summary>
        public static bool IsOneWay(BindingBase binding)
        {
            BindingMode mode;
            if (binding is Binding single)
                mode = single.Mode;
            else if (binding is MultiBinding multi)
                mode = multi.Mode;
            else if (binding is PriorityBinding)
                return true;
            else
                return false;
            return mode == BindingMode.OneWay || mode == BindingMode.OneTime;
        }
    }
}
