/*
 * Holds the state of one step-menu entry for a bound WPF view. Type and Parent are fixed when the
 * entry is built. Every other property writes its backing field through set, which raises
 * PropertyChanged with that property's own name. An entry starts enabled and visible, its other
 * flags start false, NumData starts at 0 and its text, object and command properties start null.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace FenraNo.StepMenu
{
    /// <summary>
    /// One entry of a step menu, keyed by Type and placed under Parent; every change is notified for
    /// the bound view.
    /// </summary>
    public class SiCStepMenuItemProxy<T> : INotifyPropertyChanged
    {
        /// <summary>
        /// Type and Parent have only getters, so an entry cannot be moved or re-keyed after
        /// construction. SiCStepMenuProxy.GetItem finds entries by Type using the default equality
        /// for T, so two entries with equal Type values make the later one unreachable through
        /// GetItem.
        /// </summary>
        public SiCStepMenuItemProxy(T type, T parent)
        {
            Type = type;
            Parent = parent;
        }

        /// <summary>
        /// The event is null while nothing listens. set invokes it with ?., so a property assigned
        /// before any binding attaches just stores its value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public T Type { get; }
        public T Parent { get; }

        private object data;
        public object Data { get { return data; } set { set(ref data, value); } }

        private double numData;
        public double NumData { get { return numData; } set { set(ref numData, value); } }

        private string group;
        public string Group { get { return group; } set { set(ref group, value); } }

        private object imageOrBrush;
        public object ImageOrBrush { get { return imageOrBrush; } set { set(ref imageOrBrush, value); } }

        private string confirmOkText;
        public string ConfirmOkText { get { return confirmOkText; } set { set(ref confirmOkText, value); } }

        private string confirmCancelText;
        public string ConfirmCancelText { get { return confirmCancelText; } set { set(ref confirmCancelText, value); } }

        private bool isStatebarVisible;
        public bool IsStatebarVisible { get { return isStatebarVisible; } set { set(ref isStatebarVisible, value); } }

        private bool isEnabled = true;
        public bool IsEnabled { get { return isEnabled; } set { set(ref isEnabled, value); } }

        private bool isOptional;
        public bool IsOptional { get { return isOptional; } set { set(ref isOptional, value); } }

        private bool isSelected;
        public bool IsSelected { get { return isSelected; } set { set(ref isSelected, value); } }

        private bool isDone;
        public bool IsDone { get { return isDone; } set { set(ref isDone, value); } }

        private bool isVisible = true;
        public bool IsVisible { get { return isVisible; } set { set(ref isVisible, value); } }

        private bool isConfirmVisible;
        public bool IsConfirmVisible { get { return isConfirmVisible; } set { set(ref isConfirmVisible, value); } }

        private bool isConfirmOkEnabled;
        public bool IsConfirmOkEnabled { get { return isConfirmOkEnabled; } set { set(ref isConfirmOkEnabled, value); } }

        private bool isConfirmCancelEnabled;
        public bool IsConfirmCancelEnabled { get { return isConfirmCancelEnabled; } set { set(ref isConfirmCancelEnabled, value); } }

        private ICommand okCommand;
        public ICommand OkCommand { get { return okCommand; } set { set(ref okCommand, value); } }

        private ICommand cancelCommand;
        public ICommand CancelCommand { get { return cancelCommand; } set { set(ref cancelCommand, value); } }

        private ICommand selectedCommand;
        public ICommand SelectedCommand { get { return selectedCommand; } set { set(ref selectedCommand, value); } }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling setter's name. For example,
        /// assigning IsDone = true stores true in isDone and raises PropertyChanged with "IsDone".
        /// No equality check is made, so assigning the value a property already holds still raises
        /// the event.
        /// </summary>
        private void set<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            // Raised after the field is written, so a handler that reads the property back sees
            // the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
