/*
 * Maps string IDs to the element that set that ID through the attached property. The element is
 * held by a weak reference, so the table does not keep it alive. Setting, changing or clearing the
 * property updates the table under a lock. SiCManagedEffectLayerPresenter looks IDs up here
 * through GetSource each time it refreshes.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace PritaTia.Behavior
{
    /// <summary>
    /// Names elements as effect layer sources: an element with an EffectLayerSourceID can be shown,
    /// with an effect, by every SiCManagedEffectLayerPresenter whose EffectSources names that ID.
    /// </summary>
    public static class SiCEffectLayerManager
    {
        /// <summary>
        /// An element that is collected leaves a dead entry, and GetSource returns null for its ID
        /// until some element sets that ID again.
        /// </summary>
        private static readonly Dictionary<string, WeakReference<UIElement>> sources = new Dictionary<string, WeakReference<UIElement>>();

        public static readonly DependencyProperty EffectLayerSourceIDProperty =
            DependencyProperty.RegisterAttached("EffectLayerSourceID", typeof(string), typeof(SiCEffectLayerManager),
                                                new FrameworkPropertyMetadata(null, EffectLayerSourceIDPropertyChanged));

        public static string GetEffectLayerSourceID(DependencyObject obj)
        {
            return (string)obj.GetValue(EffectLayerSourceIDProperty);
        }

        public static void SetEffectLayerSourceID(DependencyObject obj, string value)
        {
            obj.SetValue(EffectLayerSourceIDProperty, value);
        }

        /// <summary>
        /// Returns the element registered under the ID, or null.
        /// </summary>
        public static UIElement GetSource(string id)
        {
            UIElement source = null;
            // The change handler writes to the same dictionary under the same lock, so a lookup
            // never runs while an entry is being replaced.
            lock (sources)
            {
                WeakReference<UIElement> reference;
                // A null ID is ruled out before TryGetValue, which would throw on a null key; an
                // unknown ID leaves source null.
                if (id != null && sources.TryGetValue(id, out reference))
                    reference.TryGetTarget(out source);
            }
            return source;
        }

        private static void EffectLayerSourceIDPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as UIElement;
            if (element == null)
                return;

            lock (sources)
            {
                // The entry under the old ID is removed whichever element it points to at that
                // moment.
                if (args.OldValue is string oldId)
                    sources.Remove(oldId);
                // A duplicate ID replaces the earlier element's entry, so the element that set the
                // ID last is the one returned.
                if (args.NewValue is string newId)
                    sources[newId] = new WeakReference<UIElement>(element);
            }
        }
    }
}
