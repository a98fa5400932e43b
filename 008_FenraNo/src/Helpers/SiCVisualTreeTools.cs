using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace FenraNo.Helpers
{
    /// <summary>
    /// Walks the visual tree.
    /// </summary>
    public static class SiCVisualTreeTools
    {
        /// <summary>
        /// Returns the nearest ancestor of type T (obj itself first when includeSelf), or null. Where
        /// an element has no visual parent, as the root of a popup, its logical parent is taken.
        /// </summary>
        public static T FindParent<T>(DependencyObject obj, bool includeSelf) where T : DependencyObject
        {
            DependencyObject current = includeSelf ? obj : GetParent(obj);
            while (current != null && !(current is T))
                current = GetParent(current);
            return current as T;
        }

        /// <summary>
        /// Returns every visual descendant of obj, depth first; none for null.
        /// </summary>
        public static IEnumerable<DependencyObject> GetChildrenRecursive(DependencyObject obj)
        {
            if (!(obj is Visual) && !(obj is System.Windows.Media.Media3D.Visual3D))
                yield break;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                yield return child;
                foreach (DependencyObject descendant in GetChildrenRecursive(child))
                    yield return descendant;
            }
        }

        private static DependencyObject GetParent(DependencyObject obj)
        {
            if (obj == null)
                return null;
            DependencyObject parent = obj is Visual || obj is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(obj) : null;
            return parent ?? LogicalTreeHelper.GetParent(obj);
        }
    }
}
