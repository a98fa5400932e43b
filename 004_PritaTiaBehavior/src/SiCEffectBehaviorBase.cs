using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace PritaTia.Behavior
{
    /// <summary>
    /// Base of the effect behaviors. A behavior is attached to an element with the attached
    /// property Behavior; from then on its decorator lies under the element in the element's
    /// adorner layer and shows the effect around it. Derived behaviors create the decorator and
    /// forward their values to it with SetDecoratorProperty.
    /// </summary>
    public abstract class SiCEffectBehaviorBase : DependencyObject
    {
        protected SiCEffectDecoratorBase _myDecorator;

        private FrameworkElement _element;
        private EffectAdorner _adorner;

        public static readonly DependencyProperty BehaviorProperty =
            DependencyProperty.RegisterAttached("Behavior", typeof(SiCEffectBehaviorBase), typeof(SiCEffectBehaviorBase),
                                                new FrameworkPropertyMetadata(null, BehaviorPropertyChanged));

        public static SiCEffectBehaviorBase GetBehavior(DependencyObject obj)
        {
            return (SiCEffectBehaviorBase)obj.GetValue(BehaviorProperty);
        }

        public static void SetBehavior(DependencyObject obj, SiCEffectBehaviorBase value)
        {
            obj.SetValue(BehaviorProperty, value);
        }

        private static void BehaviorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (args.OldValue as SiCEffectBehaviorBase)?.Detach();
            if (sender is FrameworkElement element)
                (args.NewValue as SiCEffectBehaviorBase)?.Attach(element);
        }

        /// <summary>
        /// Sets a property of the decorator, which renders anew as the property demands.
        /// </summary>
        protected void SetDecoratorProperty(DependencyProperty property, object value)
        {
            if (_myDecorator != null)
                _myDecorator.SetValue(property, value);
        }

        private void Attach(FrameworkElement element)
        {
            _element = element;
            _myDecorator.SourceElement = element;
            element.Loaded += Element_Loaded;
            element.Unloaded += Element_Unloaded;
            element.SizeChanged += Element_SizeChanged;
            if (element.IsLoaded)
                AddAdorner();
        }

        private void Detach()
        {
            if (_element == null)
                return;
            RemoveAdorner();
            _element.Loaded -= Element_Loaded;
            _element.Unloaded -= Element_Unloaded;
            _element.SizeChanged -= Element_SizeChanged;
            _myDecorator.SourceElement = null;
            _element = null;
        }

        private void AddAdorner()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(_element);
            if (layer == null || _adorner != null)
                return;
            _adorner = new EffectAdorner(_element, _myDecorator);
            layer.Add(_adorner);
            _myDecorator.RefreshDecoration();
        }

        private void RemoveAdorner()
        {
            if (_adorner == null)
                return;
            // The adorner's own parent is its layer; a lookup from the element can come back null
            // at unload time.
            (VisualTreeHelper.GetParent(_adorner) as AdornerLayer)?.Remove(_adorner);
            _adorner.Release();
            _adorner = null;
        }

        private void Element_Loaded(object sender, RoutedEventArgs e)
        {
            AddAdorner();
        }

        private void Element_Unloaded(object sender, RoutedEventArgs e)
        {
            RemoveAdorner();
        }

        private void Element_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _myDecorator.RefreshDecoration();
        }

        /// <summary>
        /// Hosts the decorator over the element. The adorner layer draws above the element, so the
        /// decorator is clipped to the area outside the element: the effect shows only around it.
        /// </summary>
        private sealed class EffectAdorner : Adorner
        {
            private SiCEffectDecoratorBase _decorator;

            public EffectAdorner(UIElement adornedElement, SiCEffectDecoratorBase decorator)
                : base(adornedElement)
            {
                _decorator = decorator;
                IsHitTestVisible = false;
                AddVisualChild(decorator);
            }

            public void Release()
            {
                RemoveVisualChild(_decorator);
                _decorator = null;
            }

            protected override int VisualChildrenCount
            {
                get { return _decorator == null ? 0 : 1; }
            }

            protected override Visual GetVisualChild(int index)
            {
                return _decorator;
            }

            protected override Size MeasureOverride(Size constraint)
            {
                _decorator?.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                if (_decorator != null)
                {
                    Rect element = new Rect(AdornedElement.RenderSize);
                    Rect outside = element;
                    outside.Inflate(10000, 10000);
                    _decorator.Clip = new CombinedGeometry(GeometryCombineMode.Exclude, new RectangleGeometry(outside), new RectangleGeometry(element));
                    _decorator.Arrange(element);
                }
                return finalSize;
            }
        }
    }
}
