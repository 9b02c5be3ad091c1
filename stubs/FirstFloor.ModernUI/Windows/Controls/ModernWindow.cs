// Stand-in for FirstFloor ModernUI (see Properties.cs): a window that shows the page of its ContentSource
// below a row of links, and keeps its own Content in the visual tree at the bottom.
using System;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Presentation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernWindow : Window
    {
        public static readonly DependencyProperty ContentSourceProperty = DependencyProperty.Register(
            "ContentSource", typeof(Uri), typeof(ModernWindow),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (o, e) => LinkSelection.Show(((ModernWindow)o).linkList, ((ModernWindow)o).Links, (Uri)e.NewValue)));

        private ListBox linkList;

        static ModernWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernWindow), new FrameworkPropertyMetadata(typeof(ModernWindow)));
        }

        public ModernWindow()
        {
            Links = new LinkCollection();
        }

        /// <summary>
        /// The links above the page; choosing one sets ContentSource.
        /// </summary>
        public LinkCollection Links { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            linkList = GetTemplateChild("PART_Links") as ListBox;
            LinkSelection.Join(linkList, Links, this, ContentSourceProperty);
        }

        public Uri ContentSource
        {
            get { return (Uri)GetValue(ContentSourceProperty); }
            set { SetValue(ContentSourceProperty, value); }
        }
    }
}
