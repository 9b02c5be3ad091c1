// Stand-in for FirstFloor ModernUI (see Properties.cs): the names of its links beside a frame that shows the chosen one.
using System;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Presentation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// This stub has no Layout property, while ModernUI's ModernTab can show its links either as
    /// tabs or as a list.
    /// </summary>
    public class ModernTab : Control
    {
        public static readonly DependencyProperty SelectedSourceProperty = DependencyProperty.Register(
            "SelectedSource", typeof(Uri), typeof(ModernTab),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (o, e) => LinkSelection.Show(((ModernTab)o).linkList, ((ModernTab)o).Links, (Uri)e.NewValue)));

        private ListBox linkList;

        static ModernTab()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernTab), new FrameworkPropertyMetadata(typeof(ModernTab)));
        }

        public ModernTab()
        {
            Links = new LinkCollection();
            Loaded += (s, e) =>
            {
                if (SelectedSource == null && Links.Count > 0) SelectedSource = Links[0].Source;
            };
        }

        public LinkCollection Links { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            linkList = GetTemplateChild("PART_Links") as ListBox;
            LinkSelection.Join(linkList, Links, this, SelectedSourceProperty);
        }

        public Uri SelectedSource
        {
            get { return (Uri)GetValue(SelectedSourceProperty); }
            set { SetValue(SelectedSourceProperty, value); }
        }
    }
}
