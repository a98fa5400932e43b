/*
 * Keeps two static maps from an id object to the elements that carry that id as a TargetId or as a
 * SourceId. For an id, it computes where the chosen source's center lies in each target's own
 * coordinates and hands that point to the target through SiIConnectorTarget.ConnectorPoint. The
 * point is recomputed when an element gets an id, is loaded, changes size, or when any
 * ScrollViewer scrolls. Setting TargetId or SourceId adds the element to its map and hooks Loaded,
 * SizeChanged and Unloaded. Unloaded drops the element from the map, and Loaded puts it back. When
 * several sources share an id, IsConnected picks one of them.
 */
using System;
namespace FenraNo.CustomControls
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

	/// <summary>
	/// Stellt ein Service für die Verbindung zwischen Source- und Target-Elementen dar.
	/// </summary>
    public class SiCConnectorService
    {
        /// <summary>
        /// Both maps are created here, before any property callback can fire, because every
        /// callback and handler reads them.
        /// </summary>
        static SiCConnectorService()
        {
            IsConnectedProperty = DependencyProperty.RegisterAttached("IsConnected", typeof(bool), typeof(SiCConnectorService),
                new FrameworkPropertyMetadata(false, IsConnectedPropertyChanged));
            TargetIdProperty = DependencyProperty.RegisterAttached("TargetId", typeof(object), typeof(SiCConnectorService),
                new FrameworkPropertyMetadata(null, TargetIdPropertyChanged));
            SourceIdProperty = DependencyProperty.RegisterAttached("SourceId", typeof(object), typeof(SiCConnectorService),
                new FrameworkPropertyMetadata(null, SourceIdPropertyChanged));
            _targets = new Dictionary<object, List<FrameworkElement>>();
            _sources = new Dictionary<object, List<FrameworkElement>>();
            // handledEventsToo is true, so a scroll in any ScrollViewer of the application
            // re-evaluates every target id, even a scroll already marked handled. Scrolling moves
            // sources and targets on screen without changing their size, so SizeChanged alone
            // would miss it.
            EventManager.RegisterClassHandler(typeof(ScrollViewer), ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ScrollViewer_ScrollChanged), true);
        }

        /// <summary>
        /// Maps each TargetId value to the elements currently carrying it. Keys compare by Equals
        /// and GetHashCode, so two boxed ints of equal value share one entry. RemoveConnector
        /// deletes an entry once its list is empty.
        /// </summary>
        private static Dictionary<object, List<FrameworkElement>> _targets;
        /// <summary>
        /// Same shape for SourceId values. One id may list several sources, of which
        /// InvalidateConnection picks one.
        /// </summary>
        private static Dictionary<object, List<FrameworkElement>> _sources;

		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> IsConnected.
		/// </summary>
        public static readonly DependencyProperty IsConnectedProperty;

        /// <summary>
        /// The flag only matters when more than one source shares a SourceId; a single source is
        /// used whatever its flag says.
        /// </summary>
        [Category("Evvovik")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [Description("Gibt einen Wert zurück, der festlegt, ob das FrameworkElement als Source mit einem möglichen Target verbunden ist. In diesem Fall zeigt das Target visuell (z.B. durch einen Pfeil oder Nubsi) auf dieses Source-Element. Wenn nur eine passende Source gesetzt wurde, dann ist dieser Wert standardmäßig auf True, ansonsten False.")]
        public static bool GetIsConnected(FrameworkElement obj)
        {
            return (bool)obj.GetValue(IsConnectedProperty);
        }

        public static void SetIsConnected(FrameworkElement obj, bool value)
        {
            obj.SetValue(IsConnectedProperty, value);
        }

        /// <summary>
        /// Re-runs the connection for the element's SourceId, so switching IsConnected on one of
        /// several sources moves every target of that id to it. Elements without a SourceId are
        /// ignored.
        /// </summary>
        private static void IsConnectedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe != null)
            {
                if (args.NewValue != null)
                {
                    object id = fe.GetValue(SourceIdProperty);
                    if (id != null)
                    {
                        InvalidateConnection(id);
                    }
                }
            }
        }

		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> TargetId.
		/// </summary>
        public static readonly DependencyProperty TargetIdProperty;

        [Category("Evvovik")]
        [Description("Gibt einen Wert zurück, der eine ID für das Target-Element festlegt, welches auf ein anderes Source-Element zeigen soll (z.B. durch einen Pfeil oder Nubsi). Das Target-Element muss das Interface SiIConnectorControl implementieren.")]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetTargetId(FrameworkElement obj)
        {
            return (object)obj.GetValue(TargetIdProperty);
        }

        public static void SetTargetId(UIElement obj, object value)
        {
            obj.SetValue(TargetIdProperty, value);
        }

        /// <summary>
        /// Adds the element to the target list for the new id, creating the list on first use, then
        /// recomputes that id. A null new value is ignored.
        /// </summary>
        private static void TargetIdPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe != null)
            {
                if (args.NewValue != null)
                {
                    if (!_targets.ContainsKey(args.NewValue))
                    {
                        List<FrameworkElement> connectorList = new List<FrameworkElement>();
                        AddConnector(fe, connectorList);
                        _targets.Add(args.NewValue, connectorList);
                    }
                    else
                    {
                        AddConnector(fe, _targets[args.NewValue]);
                    }
                    // Recomputing at once gives a target its point immediately when both elements
                    // are already displayed. Otherwise Connect changes nothing and the Loaded
                    // handler tries again.
                    InvalidateConnection(args.NewValue);
                }
            }
        }
        
		/// <summary>
		/// Identifiziert die <see cref="System.Windows.DependencyProperty"/> SourceId.
		/// </summary>
        public static readonly DependencyProperty SourceIdProperty;

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [Category("Evvovik")]
        [Description("Gibt einen Wert zurück, der eine ID für das Source-Element festlegt, auf das ein Target-Element zeigen soll (z.B. durch einen Pfeil oder Nubsi). Es darf mehrere Element mit derselben SourceID geben. Jedes Source-Element mit derselben SourceId ist ein potentielles Element auf das ein Element mit derselben TargetId zeigt (z.B. durch einen Pfeil oder Nubsi). Sobald mehrere Source-Elemente mit derselben Id definiert sind, entscheidet die Property IsConnected darüber auf welches Source-Element gezeigt werden soll.")]
        public static object GetSourceId(FrameworkElement obj)
        {
            return (object)obj.GetValue(SourceIdProperty);
        }

        public static void SetSourceId(FrameworkElement obj, object value)
        {
            obj.SetValue(SourceIdProperty, value);
        }

        /// <summary>
        /// Mirror of TargetIdPropertyChanged for the source map; several elements may share one
        /// SourceId.
        /// </summary>
        private static void SourceIdPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe != null)
            {
                if (args.NewValue != null)
                {
                    if (!_sources.ContainsKey(args.NewValue))
                    {
                        List<FrameworkElement> connectorList = new List<FrameworkElement>();
                        AddConnector(fe, connectorList);
                        _sources.Add(args.NewValue, connectorList);
                    }
                    else
                    {
                        AddConnector(fe, _sources[args.NewValue]);
                    }
                    InvalidateConnection(args.NewValue);
                }
            }
        }

        /// <summary>
        /// The handler set depends on whether the element implements SiIConnectorTarget, not on
        /// which of the two properties was set.
        /// </summary>
        private static void AddConnector(FrameworkElement connector, List<FrameworkElement> connectorList)
        {
            // The Contains check keeps the same element from being listed twice under one id and
            // from having its handlers attached twice through that id.
            if (!connectorList.Contains(connector))
            {
                connectorList.Add(connector);
                if (connector is SiIConnectorTarget)
                {
                    connector.Loaded += Target_Loaded;
                    connector.SizeChanged += Target_SizeChanged;
                }
                else
                {
                    connector.Loaded += Source_Loaded;
                    connector.SizeChanged += Source_SizeChanged;
                }
                // Unloaded is hooked for both kinds and never unhooked, which lets the Loaded
                // handlers restore the element later.
                connector.Unloaded += Connector_Unloaded;
            }
        }
        
        /// <summary>
        /// Removes the element from every list in the chosen map, since it may be listed under more
        /// than one id. It then drops ids whose list became empty, so InvalidateConnection no
        /// longer finds them.
        /// </summary>
        private static void RemoveConnector(FrameworkElement connector, bool isTarget = true)
        {
            List<object> removeKeys = new List<object>();
            Dictionary<object, List<FrameworkElement>> collection = _targets;
            if(!isTarget)
            {
                collection = _sources;
            }
            foreach (KeyValuePair<object, List<FrameworkElement>> connPair in collection)
            {
                if (connPair.Value.Contains(connector))
                {
                    connPair.Value.Remove(connector);
                    if (connPair.Value.Count == 0)
                    {
                        removeKeys.Add(connPair.Key);
                    }
                }
            }
            // Keys are deleted in a second loop because removing from a Dictionary while
            // enumerating it throws InvalidOperationException.
            foreach (object key in removeKeys)
            {
                collection.Remove(key);
            }
        }

        /// <summary>
        /// Connects only when the id has at least one target and at least one source. Example:
        /// sources S1, S2 and S3 under id "A" with IsConnected false, true, true; the loop keeps
        /// overwriting, so S3 wins. With all three false, no source is chosen and every target
        /// keeps its previous ConnectorPoint.
        /// </summary>
        private static void InvalidateConnection(object id)
        {
            if (_targets.ContainsKey(id))
            {
                if (_sources.ContainsKey(id))
                {
                    List<FrameworkElement> targetList = _targets[id];
                    List<FrameworkElement> sourceList = _sources[id];
                    FrameworkElement connectedSource = null;
                    // With exactly one source its IsConnected value is not consulted.
                    if (sourceList.Count == 1)
                    {
                        connectedSource = sourceList[0];
                    }
                    else if (sourceList.Count > 1)
                    {
                        foreach (FrameworkElement source in sourceList)
                        {
                            object o = source.GetValue(IsConnectedProperty);
                            // The type test guards the unboxing of the raw property value.
                            if (o is bool && (bool)o == true)
                            {
                                connectedSource = source;
                            }
                        }
                    }
                    if (connectedSource != null)
                    {
                        foreach (FrameworkElement target in targetList)
                        {
                            Connect(target, connectedSource);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes every id under which the element is listed: in the target map, or in the
        /// source map when isTarget is false. A null element, from a sender that is not a
        /// FrameworkElement, does nothing.
        /// </summary>
        private static void InvalidateConnection(FrameworkElement connector, bool isTarget = true)
        {
            
            Dictionary<object, List<FrameworkElement>> collection = _targets;
            if (!isTarget)
            {
                collection = _sources;
            }
            if (connector != null)
            {
                foreach (KeyValuePair<object, List<FrameworkElement>> connPair in collection)
                {
                    if (connPair.Value.Contains(connector))
                    {
                        InvalidateConnection(connPair.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Only ids that have targets are visited, since an id with sources alone has nothing to
        /// update.
        /// </summary>
        private static void InvalidateConnections()
        {
            foreach (KeyValuePair<object, List<FrameworkElement>> connPair in _targets)
            {
                InvalidateConnection(connPair.Key);
            }
        }

        /// <summary>
        /// Places the source's center in the target's coordinate space by way of screen
        /// coordinates. Example: a source 80 by 30 has local center (40, 15). If that maps to
        /// screen (540, 315) and the target's top-left sits at screen (500, 300) at scale 1, the
        /// target receives (40, 15).
        /// </summary>
        private static void Connect(FrameworkElement target, FrameworkElement source)
        {
            SiIConnectorTarget siTarget = target as SiIConnectorTarget;
            PresentationSource tSource = PresentationSource.FromVisual(target);
            PresentationSource sSource = PresentationSource.FromVisual(source);
            // PointToScreen and PointFromScreen throw InvalidOperationException for a visual with
            // no PresentationSource, so elements not currently displayed are skipped. Targets not
            // implementing SiIConnectorTarget are skipped as well.
            if (siTarget != null && tSource != null && sSource != null)
            {
                // A zero-sized source has not been laid out yet, so the target keeps its previous
                // point.
                if (source.ActualWidth != 0 && source.ActualHeight != 0)
                {
                    Point sourcePoint = new Point(source.ActualWidth / 2, source.ActualHeight / 2);
                    Point screenPoint = source.PointToScreen(sourcePoint);
                    Point targetPoint = target.PointFromScreen(screenPoint);
                    siTarget.ConnectorPoint = targetPoint;
                }
            }
        }

        /// <summary>
        /// Removes the element from the map that matches its kind. Its handlers stay attached so
        /// that it registers again when it is loaded again.
        /// </summary>
        private static void Connector_Unloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement connector = sender as FrameworkElement;
            // The interface test picks the map to clean, matching the choice AddConnector made
            // when hooking the handlers.
            RemoveConnector(connector, connector is SiIConnectorTarget);
        }

        /// <summary>
        /// Puts a loaded element back into the map under its current id, after Unloaded removed it.
        /// </summary>
        private static void RegisterConnector(FrameworkElement connector, Dictionary<object, List<FrameworkElement>> collection, object id)
        {
            // A null id, such as after the property was cleared, restores nothing.
            if (connector == null || id == null)
            {
                return;
            }
            if (!collection.ContainsKey(id))
            {
                collection.Add(id, new List<FrameworkElement>());
            }
            if (!collection[id].Contains(connector))
            {
                collection[id].Add(connector);
            }
        }

        /// <summary>
        /// A target that changes size needs the source center recomputed in its new layout, for
        /// every id it carries.
        /// </summary>
        private static void Target_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateConnection(sender as FrameworkElement);
        }

        /// <summary>
        /// A source that changes size has a new center, so every id it belongs to is recomputed.
        /// </summary>
        private static void Source_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateConnection(sender as FrameworkElement, false);
        }

        /// <summary>
        /// The target is registered again under its current TargetId before the recompute, so the
        /// recompute finds it after an earlier Unloaded removed it.
        /// </summary>
        private static void Target_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement connector = sender as FrameworkElement;
            // The null-conditional keeps a non-FrameworkElement sender from throwing;
            // RegisterConnector then sees null and returns.
            RegisterConnector(connector, _targets, connector?.GetValue(TargetIdProperty));
            InvalidateConnection(sender as FrameworkElement);
        }

        private static void Source_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement connector = sender as FrameworkElement;
            // Same order as for targets: restore under the current SourceId first, then recompute
            // every id the source belongs to.
            RegisterConnector(connector, _sources, connector?.GetValue(SourceIdProperty));
            InvalidateConnection(sender as FrameworkElement, false);
        }

        private static void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            InvalidateConnections();
        }

    }
}
