/*
 * Base class that raises PropertyChanged for a named property, with a property-name lookup that
 * only runs in debug builds.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace SyreFen;

public abstract class PropertyNotifyBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The compiler drops calls to this method unless DEBUG is defined where the call is made.
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public void VerifyPropertyName(string propertyName)
    {
        _ = TypeDescriptor.GetProperties(this)[propertyName];
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
        // Copying the delegate first means an unsubscribe on another thread cannot null it between
        // the check and the call.
        PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
        if (propertyChanged != null)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            propertyChanged(this, e);
        }
    }
}
