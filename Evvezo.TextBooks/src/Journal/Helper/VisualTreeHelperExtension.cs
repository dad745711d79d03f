using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

namespace Evvezo.TextBooks.Journal.Helper
{
    /// <summary>
    /// Only children reported by VisualTreeHelper are visited, so an element that is not yet part
    /// of the visual tree is never found.
    /// </summary>
    public static class VisualTreeHelperExtension
    {
        #region Public Methods

        /// <summary>
        /// Depth-first search below parent, never testing parent itself. Returns the first match in
        /// child order, or null for a null parent or no match. With an empty childName, the first
        /// element of type T is returned.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
           where T : DependencyObject
        {
            // Confirm parent is valid. 
            if (parent == null)
                return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                var childType = child as T;
                // A child of another type is still searched, since a match may sit deeper.
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    // A T whose name differs is searched too, so a matching T nested inside
                    // another T is reached.
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {
                        // recursively drill down the tree
                        foundChild = FindChild<T>(child, childName);

                        // If the child is found, break so we do not overwrite the found child. 
                        if (foundChild != null) break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        //Method Section
        /// <summary>
        /// To find the Parent child element for the hyperlink events
        /// </summary>
        public static T FindParent<T>(DependencyObject child, string parentName) where T : DependencyObject
        {
            // The starting element is tested first, so it is returned itself when it already
            // matches.
            while (child != null)
            {
                if (!string.IsNullOrEmpty(parentName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (child is T && frameworkElement != null && frameworkElement.Name == parentName)
                        return (T)child;
                }
                else
                {
                    if (child is T)
                        return (T)child;
                }
                // GetParent accepts only Visual or Visual3D objects, so the walk must start from
                // one of those.
                child = VisualTreeHelper.GetParent(child);
            }
            // Reached after passing the root without a match.
            return null;
        }

        #endregion

    }
}
