/*
 * Content control that gets drag-to-resize handles by placing a SiCResizeAdorner over itself in
 * the nearest adorner layer. The adorner is created on every Loaded and removed on Unloaded, so
 * moving the control between trees gives it a new adorner each time. Its three resize-mode
 * properties are bound to the matching properties here, so a change on this control reaches the
 * adorner without further code. If no adorner layer exists above the control when it loads, no
 * adorner is made for that load.
 */
using FenraNo.Adorners;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    public class SiCResizableContentControl : ContentControl
    {
        /// <summary>
        /// The defaults are Right, Bottom and BottomRight. The adorner receives these values
        /// through the bindings made in OnLoaded.
        /// </summary>
        public static readonly DependencyProperty HorizontalResizeModesProperty = DependencyProperty.Register("HorizontalResizeModes", typeof(SiEHorizontalResizeModes), typeof(SiCResizableContentControl), new FrameworkPropertyMetadata(SiEHorizontalResizeModes.Right));

        public static readonly DependencyProperty VerticalResizeModesProperty = DependencyProperty.Register("VerticalResizeModes", typeof(SiEVerticalResizeModes), typeof(SiCResizableContentControl), new FrameworkPropertyMetadata(SiEVerticalResizeModes.Bottom));

        public static readonly DependencyProperty DiagonalResizeModesProperty = DependencyProperty.Register("DiagonalResizeModes", typeof(SiEDiagonalResizeModes), typeof(SiCResizableContentControl), new FrameworkPropertyMetadata(SiEDiagonalResizeModes.BottomRight));

        [Description("Legt fest, an welchen horizontalen Kanten dieses Element in der Größe geändert werden kann.")]
        [Browsable(true)]
        [Category("Evvovik")]
        public SiEHorizontalResizeModes HorizontalResizeModes
        {
            get { return (SiEHorizontalResizeModes)GetValue(HorizontalResizeModesProperty); }
            set { SetValue(HorizontalResizeModesProperty, value); }
        }

        [Description("Legt fest, an welchen vertikalen Kanten dieses Element in der Größe geändert werden kann.")]
        [Browsable(true)]
        [Category("Evvovik")]
        public SiEVerticalResizeModes VerticalResizeModes
        {
            get { return (SiEVerticalResizeModes)GetValue(VerticalResizeModesProperty); }
            set { SetValue(VerticalResizeModesProperty, value); }
        }

        [Description("Legt fest, an welchen Ecken dieses Element in der Größe geändert werden kann.")]
        [Browsable(true)]
        [Category("Evvovik")]
        public SiEDiagonalResizeModes DiagonalResizeModes
        {
            get { return (SiEDiagonalResizeModes)GetValue(DiagonalResizeModesProperty); }
            set { SetValue(DiagonalResizeModesProperty, value); }
        }

        /// <summary>
        /// Null while the control is not loaded or when no adorner layer was found. It is set in
        /// OnLoaded and cleared in OnUnloaded.
        /// </summary>
        private SiCResizeAdorner _adorner;

        public SiCResizableContentControl()
        {
            // The handlers are hooked in the constructor so they run on each load and unload of
            // this instance, not just the first.
            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.Unloaded += new RoutedEventHandler(OnUnloaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // GetAdornerLayer walks up the visual tree to the nearest layer and returns null when
            // there is none, for example outside a window or an AdornerDecorator.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
                _adorner = new SiCResizeAdorner(this);

                Binding heb = new Binding();
                // The source is set explicitly so the binding does not depend on the adorner's
                // DataContext.
                heb.Source = this;
                heb.Path = new PropertyPath("HorizontalResizeModes");
                BindingOperations.SetBinding(_adorner, SiCResizeAdorner.HorizontalResizeModesProperty, heb);

                Binding veb = new Binding();
                veb.Source = this;
                veb.Path = new PropertyPath("VerticalResizeModes");
                BindingOperations.SetBinding(_adorner, SiCResizeAdorner.VerticalResizeModesProperty, veb);

                Binding deb = new Binding();
                deb.Source = this;
                deb.Path = new PropertyPath("DiagonalResizeModes");
                BindingOperations.SetBinding(_adorner, SiCResizeAdorner.DiagonalResizeModesProperty, deb);

                // Adding the adorner to the layer is the last step, so it is shown with all three
                // modes already bound.
                layer.Add(_adorner);
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_adorner != null)
            {
                // The layer is taken from the adorner's own visual parent, since a lookup from
                // this control can come back null at unload time. The reference is cleared
                // anyway, so the next Load starts fresh.
                AdornerLayer layer = VisualTreeHelper.GetParent(_adorner) as AdornerLayer;
                if (layer != null)
                {
                    layer.Remove(_adorner);
                }
                _adorner = null;
            }
        }
    }
}
