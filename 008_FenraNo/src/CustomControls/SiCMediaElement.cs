/*
 * Extends the WPF MediaElement with play, pause, stop, rewind and fast-forward methods that keep
 * IsPlaying and IsPausing in step and raise their own events. The methods are callable directly or
 * through class-wide MediaCommands bindings. A DispatcherTimer exists between Loaded and Unloaded;
 * it polls Position while playing and publishes it as the fraction CurrentPosition. Writing
 * CurrentPosition from outside seeks instead, and _lockCurrentPositionChanged tells the two
 * directions apart. A handler on the parent window tracks whether the pointer is over the element.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
#endregion

namespace FenraNo.CustomControls
{
    public class SiCMediaElement : MediaElement
    {
        /// <summary>
        /// Play and Pause check this for null and are ignored entirely before Loaded creates it and
        /// after Unloaded drops it.
        /// </summary>
        private DispatcherTimer _positionRefreshTimer;
        /// <summary>
        /// Set by the timer tick while it writes CurrentPosition, so CurrentPositionChanged does
        /// not turn a value just read from Position into a seek to the same spot.
        /// </summary>
        private bool _lockCurrentPositionChanged;
        /// <summary>
        /// Held weakly so this field does not keep the window alive; it is needed only to remove
        /// the MouseMove handler again on Unloaded.
        /// </summary>
        private WeakReference<Window> _parentWindow;

        /// <summary>
        /// Step size as a fraction of the total duration: 0.05 is 5 %, so on media lasting 200
        /// seconds one step moves about 10 seconds.
        /// </summary>
        private const double ForwardValue = 0.05;
        private const double RewindValue = 0.05;

        #region Events

        /// <summary>
        /// Each event is raised after its method has changed state, and only when that method
        /// actually acted; Stop(false) suppresses StopExecuted.
        /// </summary>
        public event EventHandler PlayExecuted;

        public event EventHandler PauseExecuted;

        public event EventHandler StopExecuted;

        public event EventHandler RewindExecuted;

        public event EventHandler ForwardExecuted;

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Read once in Loaded to build the timer interval, so a later change only takes effect
        /// after the next Loaded; 500 ms becomes 500 × 10,000 = 5,000,000 ticks.
        /// </summary>
        public static readonly DependencyProperty RefreshTimeProperty = DependencyProperty.Register("RefreshTime", typeof(int), typeof(SiCMediaElement), new FrameworkPropertyMetadata(500, FrameworkPropertyMetadataOptions.NotDataBindable));

        /// <summary>
        /// Fraction of the total duration from 0 to 1, bound two-way by default; its change
        /// callback turns outside writes into seeks.
        /// </summary>
        public static readonly DependencyProperty CurrentPositionProperty = DependencyProperty.Register("CurrentPosition", typeof(Double), typeof(SiCMediaElement), new FrameworkPropertyMetadata(0D, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, CurrentPositionChanged));

        public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(SiCMediaElement), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsPausingProperty = DependencyProperty.Register("IsPausing", typeof(bool), typeof(SiCMediaElement), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ShowFirstFrameProperty = DependencyProperty.Register("ShowFirstFrame", typeof(bool), typeof(SiCMediaElement), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsMouseOverMediaElementProperty = DependencyProperty.Register("IsMouseOverMediaElement", typeof(bool), typeof(SiCMediaElement), new FrameworkPropertyMetadata(false));

        #endregion

        #region Properties
        [Description("Bestimmt die Zeit in Millisekunden in der Werte wie z.B. die Position aktualisiert werden sollen. Der Default ist 500ms.")]
        [Browsable(true)]
        [Category("Evvovik")]
        public int RefreshTime
        {
            get { return (int)GetValue(RefreshTimeProperty); }
            set { SetValue(RefreshTimeProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Setzt oder gibt die aktuelle prozentuale Position bei einer Wiedergabe zurück.")]
        [Browsable(true)]
        public double CurrentPosition
        {
            get { return (double)GetValue(CurrentPositionProperty); }
            set { SetValue(CurrentPositionProperty, value); }
        }

        /// <summary>
        /// Maps the fraction back to a time: with a NaturalDuration of 10 minutes, a new value of
        /// 0.25 sets Position to 2 minutes 30 seconds. Nothing happens while the timer holds the
        /// lock or while the duration is not yet known.
        /// </summary>
        private static void CurrentPositionChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            SiCMediaElement element = sender as SiCMediaElement;
            if (!element._lockCurrentPositionChanged)
            {
                if (element.NaturalDuration.HasTimeSpan)
                {
                    element.Position = new TimeSpan((long)((Double)args.NewValue * element.NaturalDuration.TimeSpan.Ticks));
                }
            }
        }

        [Category("Evvovik")]
        [Description("Setzt oder gibt einen Wert zurück, der angibt, ob gerade eine Media-Datei abgespielt wird oder nicht.")]
        [Browsable(true)]
        public bool IsPlaying
        {
            get { return (bool)GetValue(IsPlayingProperty); }
            private set { SetValue(IsPlayingProperty, value); }
        }

        [Category("Evvovik")]
        [Description("Setzt oder gibt einen Wert zurück, der angibt, ob gerade eine Media-Datei pausiert wird oder nicht.")]
        [Browsable(true)]
        public bool IsPausing
        {
            get { return (bool)GetValue(IsPausingProperty); }
            set { SetValue(IsPausingProperty, value); }
        }

        [Browsable(true)]
        [Description("Gibt oder setzt einen Wert, der festlegt, ob beim Laden einer Medien-Datei das erste Bild direkt angezeigt werden soll.")]
        [Category("Evvovik")]
        public bool ShowFirstFrame
        {
            get { return (bool)GetValue(ShowFirstFrameProperty); }
            set { SetValue(ShowFirstFrameProperty, value); }
        }

        [Description("Gibt oder setzt einen Wert, der festlegt, ob die Maus über dem MediaItem ist.")]
        [Category("Evvovik")]
        [Browsable(true)]
        public bool IsMouseOverMediaElement
        {
            get { return (bool)GetValue(IsMouseOverMediaElementProperty); }
            set { SetValue(IsMouseOverMediaElementProperty, value); }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Class command bindings make every instance answer the five MediaCommands; the static
        /// handlers below forward them to the instance methods of the same names.
        /// </summary>
        static SiCMediaElement()
        {
            CommandManager.RegisterClassCommandBinding(typeof(SiCMediaElement), new CommandBinding(MediaCommands.Play, CommandExecuted, CommandCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(SiCMediaElement), new CommandBinding(MediaCommands.Stop, CommandExecuted, CommandCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(SiCMediaElement), new CommandBinding(MediaCommands.Pause, CommandExecuted, CommandCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(SiCMediaElement), new CommandBinding(MediaCommands.Rewind, CommandExecuted, CommandCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(SiCMediaElement), new CommandBinding(MediaCommands.FastForward, CommandExecuted, CommandCanExecute));
        }

        #endregion

        public SiCMediaElement()
        {
            Loaded += SiCMediaElement_Loaded;
            Unloaded += SiCMediaElement_Unloaded;
            MediaOpened += SiCMediaElement_MediaOpened;
        }

        #region Command Stuff
        /// <summary>
        /// Play is offered only when not playing, and Stop and Pause only while playing, with Pause
        /// also needing CanPause. Rewind and FastForward are offered whenever a source is set.
        /// IsPlaying is false while paused, so Stop is not offered in that state.
        /// </summary>
        private void CommandCanExecute(CanExecuteRoutedEventArgs args)
        {
            if (args.Command == MediaCommands.Play)
            {
                args.CanExecute = !IsPlaying && Source != null;
                return;
            }
            else if (args.Command == MediaCommands.Stop)
            {
                args.CanExecute = IsPlaying && Source != null;
                return;
            }
            else if (args.Command == MediaCommands.Pause)
            {
                args.CanExecute = IsPlaying && Source != null && CanPause;
                return;
            }
            else if (args.Command == MediaCommands.Rewind)
            {
                args.CanExecute = Source != null;
                return;
            }
            else if (args.Command == MediaCommands.FastForward)
            {
                args.CanExecute = Source != null;
                return;
            }
        }

        private void CommandExecuted(ExecutedRoutedEventArgs args)
        {
            if (args.Command == MediaCommands.Play)
            {
                Play();
                return;
            }
            else if (args.Command == MediaCommands.Stop)
            {
                Stop();
                return;
            }
            else if (args.Command == MediaCommands.Pause)
            {
                Pause();
                return;
            }
            else if (args.Command == MediaCommands.Rewind)
            {
                Rewind();
                return;
            }
            else if (args.Command == MediaCommands.FastForward)
            {
                Forward();
                return;
            }
        }
        #endregion

        /// <summary>
        /// Renders the first frame by starting playback and pausing it at once. This leaves
        /// IsPausing true, so further calls skip the preview until Stop or Play clear the flags.
        /// Before Loaded the timer is null and both calls do nothing, which is why Loaded calls
        /// this again.
        /// </summary>
        private void SetFirstFrame()
        {
            if (ShowFirstFrame && ScrubbingEnabled && Source != null && IsPlaying == false && IsPausing == false)
            {
                Play();
                Pause();
            }
        }

        /// <summary>
        /// The flags, the timer and PlayExecuted change only once Loaded has created the timer;
        /// before that even base.Play is skipped.
        /// </summary>
        public void Play()
        {
            if (_positionRefreshTimer != null)
            {
                IsPlaying = true;
                IsPausing = false;
                _positionRefreshTimer.Start();
                base.Play();

                if (PlayExecuted != null)
                    PlayExecuted(this, EventArgs.Empty);
            }
        }

        public void Pause()
        {
            if (_positionRefreshTimer != null)
            {
                IsPlaying = false;

                IsPausing = true;
                _positionRefreshTimer.Stop();
                base.Pause();

                if (PauseExecuted != null)
                    PauseExecuted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Pauses the underlying playback around the seek without touching IsPlaying, so no
        /// PauseExecuted fires and the second IsPlaying check resumes playback. Does nothing while
        /// the duration is unknown or zero, which also keeps the division below from dividing by
        /// zero.
        /// </summary>
        public void Rewind()
        {
            if (NaturalDuration.HasTimeSpan && NaturalDuration.TimeSpan.Ticks != 0)
            {
                if (IsPlaying)
                {
                    _positionRefreshTimer.Stop();
                    base.Pause();
                }

                // Current place as a fraction: 30 s into 120 s gives 0.25, minus 0.05 is 0.20. The
                // CurrentPosition callback then seeks to 24 s, since the lock is off here. Results
                // below 0 are clamped to the start.
                Double _position = (Double)Position.Ticks / NaturalDuration.TimeSpan.Ticks;

                _position -= RewindValue;
                if (_position < 0)
                    _position = 0;

                CurrentPosition = _position;

                if (IsPlaying)
                {
                    _positionRefreshTimer.Start();
                    base.Play();
                }

                if (RewindExecuted != null)
                    RewindExecuted(this, EventArgs.Empty);
            }
        }

        public void Forward()
        {
            if (NaturalDuration.HasTimeSpan && NaturalDuration.TimeSpan.Ticks != 0)
            {
                if (IsPlaying)
                {
                    _positionRefreshTimer.Stop();
                    base.Pause();
                }

                // Same as Rewind in the other direction: 30 s into 120 s gives 0.25 + 0.05 = 0.30,
                // a seek to 36 s.
                Double _position = (Double)Position.Ticks / NaturalDuration.TimeSpan.Ticks;

                _position += ForwardValue;
                // A result of 1 or more is replaced by 0, so a step past the end lands at the
                // start.
                if (_position >= 1)
                    _position = 0;

                CurrentPosition = _position;

                if (IsPlaying)
                {
                    _positionRefreshTimer.Start();
                    base.Play();
                }

                if (ForwardExecuted != null)
                    ForwardExecuted(this, EventArgs.Empty);
            }
        }

        public void Stop()
        {
            this.Stop(true);
        }

        /// <summary>
        /// Keeps the old flags because they are cleared before base.Stop runs. The underlying stop
        /// and StopExecuted happen only if something was playing or paused. CurrentPosition = 0
        /// runs every time and seeks to the start when the duration is known and the lock is off.
        /// </summary>
        public void Stop(bool sendEvent)
        {
            bool isPlayingstate = IsPlaying;
            bool isPausingstate = IsPausing;

            IsPlaying = false;
            IsPausing = false;
            if (_positionRefreshTimer != null)
                _positionRefreshTimer.Stop();

            CurrentPosition = 0;

            if (isPlayingstate || isPausingstate)
            {
                base.Stop();

                if (StopExecuted != null)
                    if (sendEvent)
                        StopExecuted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Source and ScrubbingEnabled may be set in either order, so the preview is retried after
        /// each; SetFirstFrame checks both itself.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == MediaElement.SourceProperty || e.Property == MediaElement.ScrubbingEnabledProperty)
            {
                SetFirstFrame();
            }
        }

        private static void CommandCanExecute(Object sender, CanExecuteRoutedEventArgs args)
        {
            SiCMediaElement element = sender as SiCMediaElement;
            if (element != null)
            {
                element.CommandCanExecute(args);
            }
        }

        private static void CommandExecuted(Object sender, ExecutedRoutedEventArgs args)
        {
            SiCMediaElement element = sender as SiCMediaElement;
            if (element != null)
            {
                element.CommandExecuted(args);
            }
        }

        /// <summary>
        /// Runs on every Loaded, so a fresh timer and a fresh window subscription are made each
        /// time the element enters the tree.
        /// </summary>
        private void SiCMediaElement_Loaded(Object sender, RoutedEventArgs e)
        {
            _parentWindow = new WeakReference<Window>(Window.GetWindow(this));
            Window window;
            if (_parentWindow != null && _parentWindow.TryGetTarget(out window))
            {
                window.MouseMove += ParentWindow_MouseMove;
            }

            // This DispatcherTimer constructor starts the timer, so the next line stops it until
            // Play. Send priority puts ticks ahead of other queued dispatcher work.
            _positionRefreshTimer = new DispatcherTimer(new TimeSpan(RefreshTime * TimeSpan.TicksPerMillisecond), DispatcherPriority.Send, PositionRefreshTimerTick, Dispatcher);
            _positionRefreshTimer.Stop();
            SetFirstFrame();
        }

        private void SiCMediaElement_Unloaded(object sender, RoutedEventArgs e)
        {
            Window window;
            if (_parentWindow != null && _parentWindow.TryGetTarget(out window))
            {
                window.MouseMove -= ParentWindow_MouseMove;
            }
            _parentWindow = null;
            _positionRefreshTimer.Stop();
            _positionRefreshTimer = null;
        }

        /// <summary>
        /// Publishes progress: a Position of 45 s in 90 s gives 0.5. At 1 or above, or without a
        /// usable duration, playback is stopped, with the position back at 0 and StopExecuted
        /// raised. InvalidateRequerySuggested then makes command sources requery CanExecute without
        /// waiting for user input.
        /// </summary>
        private void PositionRefreshTimerTick(object sender, EventArgs args)
        {
            if (NaturalDuration.HasTimeSpan && NaturalDuration.TimeSpan.TotalMilliseconds != 0)
            {
                _lockCurrentPositionChanged = true;
                CurrentPosition = Position.TotalMilliseconds / NaturalDuration.TimeSpan.TotalMilliseconds;
                if (CurrentPosition >= 1)
                {
                    // Runs while the lock is still set, so Stop resetting CurrentPosition to 0 is
                    // not turned into a seek; base.Stop resets playback itself.
                    Stop();
                    CommandManager.InvalidateRequerySuggested();
                }

                _lockCurrentPositionChanged = false;
            }
            else
            {
                Stop();
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Aligns the flags with what LoadedBehavior did on open; with Manual no branch matches and
        /// the flags stay as they were. The timer is started only for Play, and only if Loaded has
        /// already created it.
        /// </summary>
        private void SiCMediaElement_MediaOpened(Object sender, RoutedEventArgs e)
        {
            if (LoadedBehavior == MediaState.Pause)
            {
                IsPlaying = false;
                IsPausing = true;
            }
            else if (LoadedBehavior == MediaState.Play)
            {
                IsPlaying = true;
                IsPausing = false;
                if (_positionRefreshTimer != null)
                    _positionRefreshTimer.Start();
            }
            else if (LoadedBehavior == MediaState.Close || LoadedBehavior == MediaState.Stop)
            {
                IsPlaying = false;
                IsPausing = false;
            }
        }

        /// <summary>
        /// Listens on the whole window so the flag also turns false once the pointer leaves the
        /// element. The test keeps a 1-pixel margin: with an ActualWidth of 200, X must lie between
        /// 1 and 199.
        /// </summary>
        private void ParentWindow_MouseMove(object sender, MouseEventArgs e)
        {
            Point positionOrigin = Mouse.GetPosition(this);
            if (positionOrigin.X >= 1 && positionOrigin.Y >= 1 && positionOrigin.X <= (this.ActualWidth - 1) && positionOrigin.Y <= (this.ActualHeight - 1))
                IsMouseOverMediaElement = true;
            else IsMouseOverMediaElement = false;
        }
    }
}
