/*
 * Downloads an RSS feed when the window opens, turns its items into 기사 rows for 뉴스목록, and opens
 * the chosen row's link in a new miniWin on double click or Enter. The async helper parses the
 * response into the shared field xe and then calls the callback, which reads xe and clears it.
 * Network, status and parse errors end in a message box instead of an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using FirstFloor.ModernUI.App.Widget.win;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.App.Widget.News
{
    /// <summary>
    /// 뉴스 헤드라인 목록, 제목을 고르면 miniWin에서 본문을 보여준다
    /// </summary>
    public partial class News : Window
    {
        /// 동아일보 전체기사 RSS, 기사 주소(donga.com)는 miniWin.ShowText가 읽는 사이트
        const string 주소 = "http://rss.donga.com/total.xml";
        /// <summary>
        /// Holds the parsed feed only between loading and the callback; it is null otherwise.
        /// </summary>
        XElement xe;

        public class 기사
        {
            public string 제목 { get; set; }
            public string 날짜 { get; set; }
            public string 링크 { get; set; }
        }

        public News()
        {
            InitializeComponent();
            Void.winPosition(this, close, topmenu);
            헤드라인();
        }

        /// <summary>
        /// This is async void, so the constructor does not wait and the list fills later.
        /// Continuations resume on the WPF UI context, so func may touch controls.
        /// </summary>
        async void httpClient(string url, Action func)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                using (HttpResponseMessage response = await httpClient.GetAsync(url))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        {
                            // The DTD is ignored and there is no resolver, so no external entities
                            // are fetched while parsing.
                            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                            using (XmlReader reader = XmlReader.Create(stream, settings))
                            {
                                xe = XElement.Load(reader);
                            }
                        }
                        // Runs inside the try, so an error in the callback is also shown as a
                        // message. For example, a feed without a channel element gives a
                        // NullReferenceException.
                        func();
                    }
                    else
                    {
                        // On a failed status func is not called, and the list stays empty.
                        ModernDialog.ShowMessage("뉴스를 받지 못했습니다. (" + (int)response.StatusCode + ")", "뉴스", MessageBoxButton.OK);
                    }
                }
            }
            catch (Exception e)
            {
                ModernDialog.ShowMessage(e.Message, "뉴스", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// RSS의 item마다 제목, 날짜, 기사주소를 목록에 넣는다
        /// </summary>
        void 헤드라인()
        {
            뉴스목록.Items.Clear();
            httpClient(주소, () =>
            {
                // A missing title, date or link becomes "" through the null-coalescing cast. The
                // Where drops items whose link does not start with "http", including empty ones.
                var feeds = xe.Element("channel").Elements("item")
                    .Select(item => new 기사
                    {
                        제목 = ((string)item.Element("title") ?? "").Trim(),
                        날짜 = ((string)item.Element("pubDate") ?? "").Trim(),
                        링크 = ((string)item.Element("link") ?? "").Trim()
                    })
                    .Where(item => item.링크.StartsWith("http"));

                foreach (기사 item in feeds)
                {
                    뉴스목록.Items.Add(item);
                }
                xe = null;
            });
        }

        /// <summary>
        /// 고른 제목의 본문을 miniWin으로 연다
        /// </summary>
        void 기사열기()
        {
            var item = 뉴스목록.SelectedItem as 기사;
            if (item == null) return;
            miniWin reader = new miniWin();
            reader.Show();
            reader.ShowText(item.링크);
        }

        void 뉴스목록_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            기사열기();
        }

        void 뉴스목록_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) 기사열기();
        }
    }
}
