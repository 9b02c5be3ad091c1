/*
 * Fetches a news article page, picks its body element with host-specific rules, turns that markup
 * into plain text and shows the article's images beside it. ShowText maps the URL's host to a tag
 * path (NODE), an id, class or XPath value and a text encoding (enc). It then downloads the page
 * with HttpClient, parses it with HtmlAgilityPack and passes the chosen node's inner HTML to
 * makeStr. makeStr fills newsImgs with images and returns text built in the shared StringBuilder
 * sb, which it empties before returning. In test mode a panel lets the user set NODE and enc with
 * radio buttons and try an id or class by pressing Enter, which calls hc to download the URL shown
 * in UrlBox again.
 */
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Controls;
using HtmlAgilityPack;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.IO;
using System.Net.NetworkInformation;
using YoutubeExtractor;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace FirstFloor.ModernUI.App.Widget.win
{
    /// <summary>
    /// Interaction logic for miniwin.xaml
    /// </summary>
    public partial class miniWin : Window
    {
        /// <summary>
        /// Shared by ShowText's fallback message and by makeStr; each user sets Length to zero
        /// after reading it, so the next caller starts with an empty builder.
        /// </summary>
        StringBuilder sb;
        /// <summary>
        /// Decoding used for the response stream; ShowText sets it per host, and the encoding radio
        /// buttons overwrite it for manual fetches.
        /// </summary>
        Encoding enc;
        /// <summary>
        /// NODE is the XPath for candidate elements, or null when the id value is itself a complete
        /// XPath; 출처 keeps the last article URL that the bt button opens.
        /// </summary>
        string NODE, 출처;

        public miniWin()
        {
            InitializeComponent();
            Void.winPosition(this, close, null);
            // Any left press on the top menu starts a drag; dragWindow checks the button state and
            // hit test first.
            topmenu.MouseLeftButtonDown += (s, e) => dragWindow(e); /// 창위치 이동

            /// 테스트모드 실행, 기본은 비활성화
            if (MyBool.TESTMODE)
            {
                // Only in test mode is row 4 given a fixed 150-unit height, so the manual test
                // panel has room to show.
                grid.RowDefinitions[4].Height = new GridLength(150);
                testPanel.Visibility = Visibility.Visible;
            }
            sb = new StringBuilder();
            bt.Click += (s, e) =>
             {
                 // Opens the URL stored by the most recent ShowText call with the system's default
                 // handler.
                 Process.Start(출처);
             };
            Tclass.KeyDown += new KeyEventHandler(keyDown);
            Tid.KeyDown += new KeyEventHandler(keyDown);
            edefault.Checked += new RoutedEventHandler(boxchecked);
            eutf.Checked += new RoutedEventHandler(boxchecked);
            // The encoding handler is attached before IsChecked is set, so boxchecked runs here
            // and enc starts as Encoding.Default.
            edefault.IsChecked = true;
            // div is checked before its Checked handler is attached, so tagchecked does not run
            // and NODE stays null until ShowText or a radio click sets it.
            div.IsChecked = true;
            div.Checked += new RoutedEventHandler(tagchecked);
            td.Checked += new RoutedEventHandler(tagchecked);
        }

        /// <summary>
        /// 제목 클릭으로 얻은 본문 url 정리해서 본문 불러오기
        /// </summary>
        public async void ShowText(string str)
        {
            // UrlBox.Text is what hc downloads later, and 출처 is what bt opens; both get the same
            // URL.
            UrlBox.Text = 출처 = str;
            // Encoding.Default is the fallback; only the branches below that name UTF8 replace it.
            enc = Encoding.Default;
            string id = null;
            bool isClass = false;
            var ssc = str.Split('/')[2];

            // Hosts are matched by substring in this order and the first match wins. Three modes
            // follow: NODE with isClass false compares element Id to id exactly, isClass true
            // looks for id inside the class attribute, and NODE null treats id as a full XPath.
            if (ssc.Contains("ahatv.co"))
            {
                NODE = "//div";
                id = "articleBody";
            }
            else if (ssc.Contains("ajunews"))
            {
                NODE = "//div";
                id = "articleText";
                // isClass switches to matching a substring of the class attribute instead of the
                // element Id.
                isClass = true;
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("asiae"))
            {
                // With NODE null, id holds a complete XPath, and the first node it selects is
                // taken as the body.
                NODE = null;
                id = "//div[@class='article']";
            }
            else if (ssc.Contains("asiatoday"))
            {
                NODE = "//div";
                id = "font";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("anewsa"))
            {
                NODE = "//div";
                id = "ct";
            }
            else if (ssc.Contains("bluekoreadot"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("biz.heraldcorp"))
            {
                NODE = "//div";
                id = "articleText";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("dailian"))
            {
                NODE = "//div";
                id = "view_con";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("docdocdoc"))
            {
                NODE = "//div";
                id = "news_content";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("donga"))
            {
                NODE = null;
                id = "//div[@class='article_txt']";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("dtnews24"))
            {
                NODE = "//div";
                id = "news_body_area";
            }
            else if (ssc.Contains("edaily"))
            {
                NODE = "//div";
                id = "viewcontent";
            }
            else if (ssc.Contains("egn.kr"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("etnews"))
            {
                NODE = "//div";
                id = "articleBody";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("etoday"))
            {
                NODE = "//div";
                id = "CmAdContent";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("ejanews"))
            {
                NODE = null;
                id = "//td[@class='read_body']";
            }
            else if (ssc.Contains("hani"))
            {
                NODE = null;
                id = "//div[@class='article-contents']";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("hankooki"))
            {
                NODE = "//div";
                id = "GS_ContentGroup";
            }
            else if (ssc.Contains("hankyung"))
            {
                NODE = "//div";
                id = "newsView";
            }
            else if (ssc.Contains("heraldk"))
            {
                NODE = "//article";
                id = "post";
                isClass = true;
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("imnews.i"))
            {
                NODE = null;
                id = "//div[@class='view-con']";
            }
            else if (ssc.Contains("joins"))
            {
                NODE = "//div";
                id = "article_content";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("joongdo"))
            {
                NODE = "//td";
                id = "view_area";
            }
            else if (ssc.Contains("kihoilbo"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("kgnews"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("kmib"))
            {
                NODE = "//div";
                id = "articleBody";

            }
            else if (ssc.Contains("kookje"))
            {
                NODE = "//div";
                id = "news_textArea";
            }
            else if (ssc.Contains("kukinews"))
            {
                NODE = "//div";
                id = "_article";

            }
            else if (ssc.Contains("mediapen"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("mediatoday"))
            {
                NODE = "//div";
                id = "media_body";
            }
            else if (ssc.Contains("moodeungilbo"))
            {
                NODE = null;
                id = "//font[@class='jul']";
            }
            else if (ssc.Contains(".icha"))
            {
                NODE = null;
                id = "//div[@class='article']";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains(".khan"))
            {
                NODE = "//div";
                id = "sub_cntTop";
            }
            else if (ssc.Contains(".mtn"))
            {
                NODE = "//div";
                id = "newsContent";
            }
            else if (ssc.Contains("news1"))
            {
                NODE = "//div";
                id = "articles_detail";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("newsis"))
            {
                NODE = "//div";
                id = "articleBody";

            }
            else if (ssc.Contains("newstown"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("newsway"))
            {
                NODE = "//div";
                id = "articleText";
            }
            else if (ssc.Contains("newswire"))
            {
                NODE = null;
                id = "//div[@class='body']";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("news.tf."))
            {
                NODE = "//div";
                id = "content_area";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("news.inews24"))
            {
                NODE = "//div";
                id = "newContent4Img";
            }
            else if (ssc.Contains("obsnews"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("ohmynews"))
            {
                NODE = null;
                id = "//div[@class='at_contents']";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("sisaplusnews"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("sisaweek"))
            {
                NODE = "//td";
                id = "articleBody";
            }
            else if (ssc.Contains("sports.chosun"))
            {
                // Must come before the plain "chosun" test, since a sports.chosun host also
                // contains "chosun" and would otherwise get the wrong rule.
                NODE = null;
                id = "//div[@class='news_text']";
            }
            else if (ssc.Contains("chosun"))
            {
                NODE = "//div";
                id = "article_2011";
            }
            else if (ssc.Contains("womannews"))
            {
                NODE = "//div";
                id = "ct";
            }
            else if (ssc.Contains("wowtv"))
            {
                NODE = "//div";
                id = "viewContent_3";
            }
            else if (ssc.Contains("segye"))
            {
                NODE = "//div";
                id = "article_txt";
            }
            else if (ssc.Contains("yonhapnews"))
            {
                NODE = null;
                id = "//div[@class='article']";
            }
            else if (ssc.Contains("ytn"))
            {
                NODE = "//div";
                id = "CmAdContent";
                enc = Encoding.UTF8;
            }
            else if (ssc.Contains("yeongnam"))
            {
                NODE = "//div";
                id = "news_textArea";
            }
            else if (ssc.Contains("seoul"))
            {
                NODE = "//div";
                id = "articleContent";
            }
            else if (ssc.Contains("voakorea"))
            {
                NODE = null;
                id = "//div[@class='articleContent']";
            }
            else if (ssc.Contains("news.mk."))
            {
                // The "news.mk." and "vip.mk." tests must precede the broader ".mk" test, which
                // would also match those hosts.
                NODE = "//div";
                id = "artText";
            }
            else if (ssc.Contains("vip.mk."))
            {
                NODE = "//div";
                id = "Conts";
            }
            else if (ssc.Contains(".mk"))
            {
                NODE = "//div";
                id = "artText";
            }
            else
            {
                // For an unknown host, old images are cleared, a message pointing to the original
                // URL is shown, and no request is made.
                if (newsImgs.Children.Count > 0) newsImgs.Children.Clear();
                tb.Text = sb.AppendFormat("죄송합니다. 하단의 원본사이트에서 직접 기사를 참조하시길 바랍니다.\n\n원본: {0}", 출처).ToString();
                sb.Length = 0;
                return;
            }
            try
            {
                // A new HttpClient is created and disposed on each call.
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(str))
                {
                    // A non-success status leaves tb and newsImgs showing the previous article.
                    if (response.IsSuccessStatusCode)
                    {
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream, enc))
                        {
                            var html = new HtmlDocument();
                            html.LoadHtml(reader.ReadToEnd());
                            if (isClass)
                            {
                                // Every NODE element is scanned, and the first one whose class
                                // value contains id as a substring wins; for example, id "post"
                                // also matches class "post-body".
                                var nodes = html.DocumentNode.SelectNodes(NODE);
                                // SelectNodes returns null rather than an empty collection when
                                // nothing matches, so this leaves tb unchanged.
                                if (nodes == null) return;
                                foreach (var node in nodes)
                                {
                                    if (node.HasAttributes)
                                        if (node.Attributes["class"] != null)
                                            if (node.Attributes["class"].Value.Contains(id))
                                            {
                                                tb.Text = makeStr(node.InnerHtml);
                                                break;
                                            }
                                }
                                // The class branch always returns here, whether or not a node
                                // matched, so the Id and XPath branches below never run for it.
                                return;
                            }

                            if (NODE != null)
                            {
                                // Id comparison is exact and case-sensitive; the first element
                                // whose Id equals id supplies the body.
                                foreach (var node in html.DocumentNode.SelectNodes(NODE))
                                {
                                    if (node.Id == id)
                                    {
                                        tb.Text = makeStr(node.InnerHtml);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Only the first node selected by the XPath is used; the loop
                                // breaks after one pass.
                                var nodes = html.DocumentNode.SelectNodes(id);
                                if (nodes == null) return;
                                foreach (var node in nodes)
                                {
                                    tb.Text = makeStr(node.InnerHtml);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures in the download, the parse or makeStr (for example, a bad image URI)
                // are all reported in one message dialog.
                ModernDialog.ShowMessage(e.Message, "기사", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 이미지와 제목을 제외해서 무의미한 내용은 제거하고 전체 본문 내용 얻기
        /// </summary>
        string makeStr(string str)
        {
            // The ScrollViewer found for tb is scrolled to the top so a new article starts at its
            // first line.
            var svw = MediaPlayer.GetScrollViewer(tb) as ScrollViewer;
            svw.ScrollToHome();
            newsImgs.Children.Clear();
            // In multiline mode this removes leading whitespace on every line. Because \s also
            // matches newlines, blank lines collapse: "a\n\n  b" becomes "a\nb".
            str = Regex.Replace(str, @"^\s*", "", RegexOptions.Multiline);

            // Finds img tags whose src is in double or single quotes; both alternatives capture
            // the address in the same named group "url".
            var imgs = Regex.Matches(str, @"<img.*?src=""(?<url>.*?)""|<img.*?src='(?<url>.*?)'", RegexOptions.Multiline);
            if (imgs.Count > 0)
            {
                foreach (Match img in imgs)
                {
                    if (!img.Groups["url"].Value.StartsWith("http://"))
                    {
                        continue;
                    }
                    else
                    {
                        var image = new Image();
                        image.Source = new BitmapImage(new Uri(img.Groups["url"].Value,  UriKind.Absolute));
                        newsImgs.Children.Add(image);
                    }
                }
            }

            // iframe openings, whole style and script blocks and comments are removed first, so
            // their inner text does not survive the general tag strip. (.|\n) lets a match cross
            // line breaks, which . alone cannot do.
            str = Regex.Replace(str, @"<iframe(.|\n)*?>|<style(.|\n)*?</style>|<script(.|\n)*?</script>|<!--(.|\n)*?-->", "");
            // Every remaining tag is removed, and entities are then decoded, for example "&amp;"
            // to "&".
            str = Regex.Replace(str, @"<(.|\n)*?>", "");
            str = WebUtility.HtmlDecode(str);
            using (var sr = new StringReader(str))
            {
                while ((str = sr.ReadLine()) != null)
                {
                    // Whitespace-only lines are dropped, so paragraphs come out as single
                    // consecutive lines.
                    if (string.IsNullOrWhiteSpace(str)) continue;
                    else if (str.Contains(".jpg"))
                    {
                        var bg = str.IndexOf("http");
                        var ed = str.IndexOf(".jpg");
                        // Without "http", or with ".jpg" appearing before it, the line is kept as
                        // ordinary text.
                        if (bg < 0 || ed < bg)
                        {
                            sb.AppendLine(str);
                            continue;
                        }
                        var image = new Image();
                        image.Source = new BitmapImage(new Uri(str.Substring(bg, ed - bg + 4), UriKind.Absolute));
                        newsImgs.Children.Add(image);
                    }
                    else sb.AppendLine(str);
                }
            }

            str = sb.ToString();
            // sb is emptied here because the same builder is reused on the next call.
            sb.Length = 0;
            return str;
        }

        /// <summary>
        /// Manual test fetch. It downloads UrlBox.Text again with the current enc. When isClass is
        /// true, str is a full XPath and the first selected node is used. Otherwise str is an Id
        /// compared exactly against elements selected by NODE.
        /// </summary>
        async void hc(string str, bool isClass)
        {
            try
            {
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(UrlBox.Text))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream, enc))
                        {
                            var html = new HtmlDocument();
                            html.LoadHtml(reader.ReadToEnd());
                            foreach (var node in html.DocumentNode.SelectNodes(isClass ? str : NODE))
                            {
                                // The !isClass check is redundant after the || and leaves the
                                // result unchanged; the first match ends the loop.
                                if (isClass || (!isClass && node.Id == str))
                                {
                                    tb.Text = makeStr(node.InnerHtml);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ModernDialog.ShowMessage(e.Message, "기사", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 수동 조건으로 참조 html 태그안에서 검색조건으로 뽑아낼 html 태그의 Id와 Class 의 값을 넣고 enter 할 경우 작동
        /// </summary>
        void keyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                switch (((TextBox)sender).Name) {
                    case "Tclass":
                        // Builds an XPath such as "//div[@class='x']" from the current NODE.
                        // Unlike ShowText's substring test, this requires the class attribute to
                        // equal the typed value exactly.
                        hc(NODE + "[@class='" + Tclass.Text + "']", true);
                        break;
                    case "Tid":
                        hc(Tid.Text, false);
                        break;
                }
            }
        }

        /// <summary>
        /// 수동 조건 인코딩 radio
        /// </summary>
        void boxchecked(object sender, RoutedEventArgs e)
        {
            // Chooses by control Name; any other name leaves enc as it was.
            switch (((RadioButton)sender).Name) {
                case "eutf":
                    enc = Encoding.UTF8;
                    break;
                case "edefault":
                    enc = Encoding.Default;
                    break;
            }
        }

        /// <summary>
        /// 수동 조건 태그 radio
        /// </summary>
        void tagchecked(object sender, RoutedEventArgs e)
        {
			// Runs only on Checked, so choosing a radio button sets NODE, and unchecking one
			// changes nothing.
			switch (((RadioButton)sender).Name) {
                case "div":
                    NODE = "//div";
                    break;
                case "td":
                    NODE = "//td";
                    break;
            }
        }

        /// <summary>
        /// top과 버튼을 제외한 부분 누르면 창 위치이동
        /// </summary>
        void dragWindow(MouseEventArgs e)
        {
            // DragMove is called only while the left button is down, which it requires. The hit
            // test makes sure the press landed on a visible part of topmenu.
            if ((e.LeftButton == MouseButtonState.Pressed) && VisualTreeHelper.HitTest(topmenu, e.GetPosition(topmenu)) != null)
            {
                this.DragMove();
            }
        }
    }
}
