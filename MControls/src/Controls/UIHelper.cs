using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace MControls.Controls
{
    /// <summary>
    /// Visual-tree helpers.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// Every visual descendant of the element that is a T, depth first.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found) yield return found;
                foreach (var descendant in FindChildren<T>(child)) yield return descendant;
            }
        }
    }
}
