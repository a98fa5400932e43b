using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Calendar that fills BlackoutDates with every day before BlackoutDate, so the first
    /// selectable day is BlackoutDate itself.
    /// </summary>
    public class SiCCalendar : Calendar
    {
        #region Properties

        /// <summary>
        /// The default DateTime.Today is fixed once, when the class is first loaded, not
        /// re-evaluated per instance; a long-running process keeps the earlier day as default.
        /// </summary>
        public static readonly DependencyProperty BlackoutDateProperty =
            DependencyProperty.Register("BlackoutDate", typeof(DateTime?), typeof(SiCCalendar),
            new FrameworkPropertyMetadata(DateTime.Today, new PropertyChangedCallback(BlackoutDatePropertyChanged)));
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt ein Datum, welches das erste selektierbare Datum darstellt. D.h. alle Daten vor dem BlackoutDate werden zu den BlackoutDates hinzugefügt. Der Default ist DateTime.Today.")]
        public DateTime? BlackoutDate
        {
            get { return (DateTime?)GetValue(BlackoutDateProperty); }
            set { SetValue(BlackoutDateProperty, value); }
        }

        #endregion Properties

        #region EventHandler

        /// <summary>
        /// called, when the BlackoutDateProperty was changed
        /// </summary>
        /// <param name="sender">the DependencyObject</param>
        /// <param name="args">args, which contains some more informations</param>
        private static void BlackoutDatePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // The callback is static and shared, so the sender is cast back to reach the instance;
            // other senders are ignored.
            SiCCalendar cal = sender as SiCCalendar;
            if (cal != null)
            {
                DateTime? dateTime = args.NewValue as DateTime?;
                cal.AddBlackoutDatesBeforeDate(dateTime);
            }
        }

        /// <summary>
        /// adds all blackout dates, which are located before the date passed in
        /// </summary>
        /// <param name="currentDate">the max date, which shoud NOT be included in the blackout dates</param>
        public void AddBlackoutDatesBeforeDate(DateTime? currentDate)
        {
            // Clearing first replaces the previous range instead of stacking ranges from earlier
            // values.
            this.BlackoutDates.Clear();
            if (currentDate.HasValue && currentDate.HasValue)
            {
                // Example: for 10 March the range is DateTime.MinValue up to 9 March, leaving 10
                // March selectable. A day before it that is already selected, such as a bound past
                // date, stays selected and is left out of the ranges, since a blackout range must
                // not hold a selected day.
                DateTime start = DateTime.MinValue;
                foreach (DateTime selected in this.SelectedDates.Where(day => day < currentDate.Value.Date).OrderBy(day => day))
                {
                    if (selected > start)
                    {
                        this.BlackoutDates.Add(new CalendarDateRange(start, selected.AddDays(-1)));
                    }
                    start = selected.AddDays(1);
                }
                if (currentDate.Value.Date > start)
                {
                    this.BlackoutDates.Add(new CalendarDateRange(start, currentDate.Value.AddDays(-1)));
                }
            }
            else
            {
                // A null date falls back to blocking past days through the built-in
                // AddDatesInPast.
                this.BlackoutDates.AddDatesInPast();
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // Calendar keeps mouse capture after a selection, so the next click elsewhere would
            // only release capture; releasing it here lets that click act right away.
            base.OnPreviewMouseUp(e);
            //Soon as the user finishes selecting his date from the Calendar so that navigation within the items no longer takes place, release the lock on mouse
            if (Mouse.Captured is System.Windows.Controls.Calendar || Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // The change callback does not fire while the property keeps its default value, so the
            // default date is applied here once initialization finishes.
            this.AddBlackoutDatesBeforeDate(this.BlackoutDate);
        }

        #endregion EventHandler

        static SiCCalendar()
        {
            // Redirects the default style lookup to a style keyed to SiCCalendar.
            SiCCalendar.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCCalendar), new FrameworkPropertyMetadata(typeof(SiCCalendar)));
        }
    }
}
