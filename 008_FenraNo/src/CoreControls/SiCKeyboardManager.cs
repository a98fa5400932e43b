using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace FenraNo.CoreControls
{
    /// <summary>
    /// Keyboard state queries for the windows and controls.
    /// </summary>
    public static class SiCKeyboardManager
    {
        /// <summary>
        /// The keys that, with Alt, call a shortcut shown on a control (see SiCToggleButton.Shortcut):
        /// digits and letters.
        /// </summary>
        public static readonly IList<Key> ShortcutIndicatorTriggerKeys =
            Enumerable.Range((int)Key.D0, (int)Key.Z - (int)Key.D0 + 1).Select(k => (Key)k).ToList().AsReadOnly();

        /// <summary>
        /// Whether any of the keys is down on the keyboard (the primary keyboard for null).
        /// </summary>
        public static bool IsAnyKeyPressed(KeyboardDevice keyboard, IEnumerable<Key> keys)
        {
            KeyboardDevice device = keyboard ?? Keyboard.PrimaryDevice;
            return keys != null && keys.Any(device.IsKeyDown);
        }
    }
}
