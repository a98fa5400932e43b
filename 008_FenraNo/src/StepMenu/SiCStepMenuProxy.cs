using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace FenraNo.StepMenu
{
    /// <summary>
    /// Model of a step menu: its visibility and its entries, each entry found by the key of type T.
    /// </summary>
    public class SiCStepMenuProxy<T> : DependencyObject
    {
        public ObservableCollection<SiCStepMenuItemProxy<T>> Items { get; } = new ObservableCollection<SiCStepMenuItemProxy<T>>();

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public static readonly DependencyProperty IsVisibleProperty =
                DependencyProperty.Register("IsVisible", typeof(bool), typeof(SiCStepMenuProxy<T>), new PropertyMetadata(false));

        public bool IsPrimaryVisibility
        {
            get { return (bool)GetValue(IsPrimaryVisibilityProperty); }
            set { SetValue(IsPrimaryVisibilityProperty, value); }
        }

        public static readonly DependencyProperty IsPrimaryVisibilityProperty =
                DependencyProperty.Register("IsPrimaryVisibility", typeof(bool), typeof(SiCStepMenuProxy<T>), new PropertyMetadata(false));

        /// <summary>
        /// Returns the first entry with the given key, or null.
        /// </summary>
        public SiCStepMenuItemProxy<T> GetItem(T type)
        {
            return Items.FirstOrDefault(item => EqualityComparer<T>.Default.Equals(item.Type, type));
        }
    }
}
