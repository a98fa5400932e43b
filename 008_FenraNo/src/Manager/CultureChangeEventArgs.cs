/*
 * Holds the culture before and after a culture change, both settable.
 */
using System.Globalization;
using System.Windows;

namespace FenraNo.Manager
{
    public class CultureChangeEventArgs
    {
        public CultureInfo OldCultureInfo { get; set; }
        public CultureInfo NewCultureInfo { get; set; }
    }
}
