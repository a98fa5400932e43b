using System.Windows.Input;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// A key gesture shown on a control as its shortcut (SiCToggleButton.Shortcut); the template
    /// shows its DisplayString.
    /// </summary>
    public class SiCKeyGesture : KeyGesture
    {
        public SiCKeyGesture(Key key, ModifierKeys modifiers)
            : base(key, modifiers, new KeyGestureConverter().ConvertToInvariantString(new KeyGesture(key, modifiers)))
        {
        }
    }
}
