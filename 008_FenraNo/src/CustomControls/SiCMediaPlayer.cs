/*
 * Provides a templated media player whose template supplies a SiCMediaElement and a SiCSlider as
 * named parts, looked up in OnApplyTemplate. Pressing the slider pauses a playing element and
 * releasing it resumes playback, so the thumb can be dragged while playback is held. The Save
 * command, bound for the whole class, copies the file behind Source to a place chosen in a save
 * dialog. Mouse moves over the control update IsMouseOverMediaItem from the element's bounds.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

#endregion

namespace FenraNo.CustomControls
{
    [TemplatePart(Name = TemplatePartNameMediaSlider, Type = typeof(SiCSlider))]
    [TemplatePart(Name = TemplatePartNameMediaContent, Type = typeof(SiCMediaElement))]

    public class SiCMediaPlayer : Control
    {

        #region DependencyObjects

        public static readonly DependencyProperty ToolBarBackgroundProperty = DependencyProperty.Register("ToolBarBackground", typeof(Brush), typeof(SiCMediaPlayer), new FrameworkPropertyMetadata(Brushes.Transparent));
        /// <summary>
        /// Registered without metadata, so it defaults to null, which keeps the Save command
        /// disabled until a source is set.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(Uri), typeof(SiCMediaPlayer));
        /// <summary>
        /// The player's own pointer flag, computed in OnMouseMove and kept apart from the element's
        /// IsMouseOverMediaElement.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverMediaItemProperty = DependencyProperty.Register("IsMouseOverMediaItem", typeof(bool), typeof(SiCMediaPlayer), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ShowToolBarProperty = DependencyProperty.Register("ShowToolBar", typeof(bool), typeof(SiCMediaPlayer), new FrameworkPropertyMetadata(true));
        #endregion

        #region properties

        [Browsable(true)]
        [Description("Gibt zurück oder setzt den Background der Toolbar.")]
        [Category("Evvovik")]
        public Brush ToolBarBackground
        {
            get { return (Brush)GetValue(ToolBarBackgroundProperty); }
            set { SetValue(ToolBarBackgroundProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt oder setzt die Medienquell-Datei.")]
        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt oder setzt einen Wert, der festlegt, ob die Maus über dem MediaItem ist.")]
        public bool IsMouseOverMediaItem
        {
            get { return (bool)GetValue(IsMouseOverMediaItemProperty); }
            set { SetValue(IsMouseOverMediaItemProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert, der festlegt ob die entsprechende ToolBar angezeigt werden soll. Der Default ist True.")]
        public bool ShowToolBar
        {
            get { return (bool)GetValue(ShowToolBarProperty); }
            set { SetValue(ShowToolBarProperty, value); }
        }

        #endregion

        #region ctor

        public SiCMediaPlayer()
        {
            Unloaded += SiCMediaPlayer_Unloaded;
        }

        /// <summary>
        /// Overriding the default style key makes WPF look up the theme style keyed to this type,
        /// which carries the template with the named parts. Save is the only command bound at class
        /// level here.
        /// </summary>
        static SiCMediaPlayer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCMediaPlayer), new FrameworkPropertyMetadata(typeof(SiCMediaPlayer)));

            CommandManager.RegisterClassCommandBinding(typeof(SiCMediaPlayer), new CommandBinding(ApplicationCommands.Save, CommandExecuted, CommandCanExecute));
        }

        #endregion
        private const string TemplatePartNameMediaContent = "PART_MediaContent";

        private const string TemplatePartNameMediaSlider = "PART_MediaSlider";

        private void CommandCanExecute(CanExecuteRoutedEventArgs args)
        {
            if (args.Command == NavigationCommands.IncreaseZoom)
            {
                args.CanExecute = false;
                return;
            }
            if (args.Command == NavigationCommands.DecreaseZoom)
            {
                args.CanExecute = false;
                return;
            }
            // Save is enabled only while Source is set; other commands leave CanExecute untouched.
            if (args.Command == ApplicationCommands.Save)
            {
                args.CanExecute = Source != null;
                return;
            }
        }

        private void CommandExecuted(ExecutedRoutedEventArgs args)
        {
            if (args.Command == NavigationCommands.IncreaseZoom)
            {
                return;
            }
            if (args.Command == NavigationCommands.DecreaseZoom)
            {
                return;
            }

            if (args.Command == ApplicationCommands.Save)
            {
                Save();
                return;
            }
        }

        /// <summary>
        /// Turns Source into a local path: an absolute URI uses LocalPath, while a relative one is
        /// taken as written and GetFullPath resolves it against the current directory. The dialog
        /// is prefilled with the file name and a filter built from the extension, e.g. ".mp4" gives
        /// ".MP4 (*.mp4) | *.mp4". The copy runs only if the user confirms and the source file
        /// exists, and it overwrites an existing target.
        /// </summary>
        private void Save()
        {
            string sourcePath = this.Source.IsAbsoluteUri ? this.Source.LocalPath : this.Source.OriginalString;
            string extension = System.IO.Path.GetExtension(sourcePath);
            string filenamewithoutsourcepath = System.IO.Path.GetFileName(sourcePath);
            string filename = System.IO.Path.GetFullPath(sourcePath);
            // Configure save file dialog box
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = string.Format("{0}", extension);
            saveFileDialog.Filter = string.Format("{0} (*{1}) | *{1}", extension.ToUpper(), extension.ToLower());
            saveFileDialog.FileName = filenamewithoutsourcepath;

            // Get user result
            Nullable<bool> _result = saveFileDialog.ShowDialog();
            // ShowDialog gives null or false when the dialog is cancelled; GetValueOrDefault maps
            // null to false.
            if (_result.GetValueOrDefault() == true)
            {
                // Save file
                if (File.Exists(filename) && !string.IsNullOrEmpty(saveFileDialog.FileName))
                {
                    File.Copy(filename, saveFileDialog.FileName, true);
                }
            }
        }

        /// <summary>
        /// True only when a slider press paused playback, so a release resumes only what the press
        /// paused and leaves media the user had paused alone.
        /// </summary>
        private bool _pausingFromSlider;

        private SiCMediaElement _mediaContent;

        private SiCSlider _mediaSlider;

        /// <summary>
        /// Both parts are optional: a missing or wrongly typed part leaves its field null, and the
        /// slider handlers are attached only when the slider exists.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _mediaContent = GetTemplateChild(TemplatePartNameMediaContent) as SiCMediaElement;

            _mediaSlider = GetTemplateChild(TemplatePartNameMediaSlider) as SiCSlider;
            if (_mediaSlider != null)
            {
                _mediaSlider.PreviewMouseDown += MediaSlider_PreviewMouseDown;
                _mediaSlider.PreviewMouseUp += MediaSlider_PreviewMouseUp;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Point positionOrigin = Mouse.GetPosition(_mediaContent);
            // Unlike the element's own test, these bounds include the edges with no margin: with
            // an ActualWidth of 200, any X from 0 to 200 counts.
            if (_mediaContent != null && positionOrigin.X >= 0 && positionOrigin.Y >= 0 && positionOrigin.X <= _mediaContent.ActualWidth && positionOrigin.Y <= _mediaContent.ActualHeight)
                IsMouseOverMediaItem = true;
            else IsMouseOverMediaItem = false;
        }

        /// <summary>
        /// Detaches the slider handlers that OnApplyTemplate attached.
        /// </summary>
        private void SiCMediaPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_mediaSlider != null)
            {
                _mediaSlider.PreviewMouseDown -= MediaSlider_PreviewMouseDown;
                _mediaSlider.PreviewMouseUp -= MediaSlider_PreviewMouseUp;
            }
        }

        private void MediaSlider_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_mediaContent != null && _pausingFromSlider)
            {
                _pausingFromSlider = false;
                _mediaContent.Play();
            }
        }

        /// <summary>
        /// The element's Pause sets IsPlaying to false, so this flag is the only record that
        /// playback should resume on release.
        /// </summary>
        private void MediaSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_mediaContent != null && _mediaContent.IsPlaying)
            {
                _pausingFromSlider = true;
                _mediaContent.Pause();
            }
        }


        /// <summary>
        /// Class handlers receive the control as sender; the cast passes on only SiCMediaPlayer
        /// instances to the instance methods.
        /// </summary>
        private static void CommandCanExecute(Object sender, CanExecuteRoutedEventArgs args)
        {
            SiCMediaPlayer element = sender as SiCMediaPlayer;
            if (element != null)
            {
                element.CommandCanExecute(args);
            }
        }

        private static void CommandExecuted(Object sender, ExecutedRoutedEventArgs args)
        {
            SiCMediaPlayer element = sender as SiCMediaPlayer;
            if (element != null)
            {
                element.CommandExecuted(args);
            }
        }
    }
}
