// Stand-in for FirstFloor ModernUI (see Properties.cs): a TextBlock that shows its BBCode text,
// each [url=address]text[/url] as a hyperlink opened through its LinkNavigator.
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class BBCodeBlock : TextBlock
    {
        public static readonly DependencyProperty BBCodeProperty = DependencyProperty.Register(
            "BBCode", typeof(string), typeof(BBCodeBlock), new PropertyMetadata(null, (o, e) => ((BBCodeBlock)o).Parse((string)e.NewValue)));

        private static readonly Regex UrlTag = new Regex(@"\[url=(.*?)\](.*?)\[/url\]", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        public BBCodeBlock()
        {
            LinkNavigator = new LinkNavigator();
        }

        public LinkNavigator LinkNavigator { get; set; }

        public string BBCode
        {
            get { return (string)GetValue(BBCodeProperty); }
            set { SetValue(BBCodeProperty, value); }
        }

        /// <summary>
        /// Only [url=...] tags become inlines in this stub; ModernUI's BBCodeBlock also renders
        /// [b], [i], [u] and [color] tags, which here stay in the text as written.
        /// </summary>
        private void Parse(string bbcode)
        {
            Inlines.Clear();
            if (string.IsNullOrEmpty(bbcode)) return;

            int start = 0;
            foreach (Match m in UrlTag.Matches(bbcode))
            {
                if (m.Index > start) Inlines.Add(new Run(bbcode.Substring(start, m.Index - start)));
                Uri uri;
                if (Uri.TryCreate(m.Groups[1].Value, UriKind.RelativeOrAbsolute, out uri) && m.Groups[1].Value.Length > 0)
                {
                    var link = new Hyperlink(new Run(m.Groups[2].Value)) { NavigateUri = uri };
                    link.Click += (s, e) => LinkNavigator.Navigate(uri, this);
                    Inlines.Add(link);
                }
                else
                {
                    Inlines.Add(new Run(m.Groups[2].Value));
                }
                start = m.Index + m.Length;
            }
            if (start < bbcode.Length) Inlines.Add(new Run(bbcode.Substring(start)));
        }
    }
}
