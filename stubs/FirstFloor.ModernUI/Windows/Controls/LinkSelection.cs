// Stand-in for FirstFloor ModernUI (see Properties.cs): joins a list of links to the page source that it chooses.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Presentation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    internal static class LinkSelection
    {
        /// <summary>
        /// Choosing a link sets the source property of owner; the list shows the link of the current source.
        /// </summary>
        public static void Join(ListBox list, LinkCollection links, DependencyObject owner, DependencyProperty source)
        {
            if (list == null) return;
            list.ItemsSource = links;
            Show(list, links, (Uri)owner.GetValue(source));
            list.SelectionChanged += (s, e) =>
            {
                var link = list.SelectedItem as Link;
                if (link != null) owner.SetValue(source, link.Source);
            };
        }

        public static void Show(ListBox list, LinkCollection links, Uri source)
        {
            if (list == null) return;
            list.SelectedItem = links.FirstOrDefault(l => Equals(l.Source, source));
        }
    }
}
