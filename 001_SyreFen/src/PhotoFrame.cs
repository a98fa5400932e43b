/*
 * When the control becomes visible, it reads ImageFolder again and keeps the .png and .jpg files
 * sorted by path. It shows the first of them at once and starts the timer. Each tick then shows
 * the next file, going back to the first after the last. When the control is hidden, the timer
 * stops. The visibility handler and ShowNext share the file list and the index next.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace KBPhotoFrame
{
    /// <summary>
    /// Shows the pictures of ImageFolder (*.png, *.jpg) one after the other, Interval apart, while
    /// it is visible.
    /// </summary>
    public class PhotoFrame : UserControl
    {
        private readonly Image image = new Image { Stretch = Stretch.Uniform };
        private readonly DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Empty until the control is first shown, so ShowNext does nothing before then.
        /// </summary>
        private string[] files = new string[0];
        private int next;

        public PhotoFrame()
        {
            Content = image;
            Interval = TimeSpan.FromSeconds(10);
            timer.Tick += (sender, e) => ShowNext();
            IsVisibleChanged += (sender, e) =>
            {
                if (IsVisible)
                {
                    // Files added while the control is hidden appear the next time it is shown. A
                    // null or missing folder gives an empty list, and then the picture already
                    // shown stays in place.
                    files = Directory.Exists(ImageFolder ?? string.Empty)
                        ? Directory.GetFiles(ImageFolder).Where(f => f.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f).ToArray()
                        : new string[0];
                    next = 0;
                    ShowNext();
                    timer.Start();
                }
                else
                {
                    timer.Stop();
                }
            };
        }

        public string ImageFolder { get; set; }

        public TimeSpan Interval
        {
            get { return timer.Interval; }
            set { timer.Interval = value; }
        }

        private void ShowNext()
        {
            if (files.Length == 0)
            {
                return;
            }
            image.Source = new BitmapImage(new Uri(files[next]));
            // Wraps around: with three files, next runs 0, 1, 2, 0.
            next = (next + 1) % files.Length;
        }
    }
}
