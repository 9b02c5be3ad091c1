/*
 * Shows three weather tables in one window: a short-range forecast for a numeric zone, current
 * conditions for all listed locations, and a mid-term forecast for the place picked in 곰보. Each
 * table is filled by passing a URL and a callback to httpClient, which loads the response into the
 * shared xe field and then runs the callback. Every callback reads xe, turns its elements into
 * Feed rows and sets xe back to null. The zone and the picked place are written to the application
 * settings. The constructor reads them back to choose the starting zone and the combo selection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using FirstFloor.ModernUI.Windows.Controls;
using System.Xml.Linq;

namespace FirstFloor.ModernUI.App.Widget.weather
{
    /// <summary>
    /// Interaction logic for weatherFeed.xaml
    /// </summary>
    public partial class weatherFeed : Window
    {
        public weatherFeed()
        {
            InitializeComponent();
            Void.winPosition(this, close, topmenu);

            DataGridTextColumn column1 = new DataGridTextColumn();
            DataGridTextColumn column2 = new DataGridTextColumn();
            DataGridTextColumn column3 = new DataGridTextColumn();

            // The first grid's time column binds to 지역 because 동네날씨 stores the forecast hour in
            // the 지역 property of each Feed.
            column1.Header = "시각";
            column2.Header = "기온";
            column3.Header = "날씨";
            column1.Binding = new Binding("지역");
            column2.Binding = new Binding("기온");
            column3.Binding = new Binding("날씨");

            동네뷰.Columns.Add(column1);
            동네뷰.Columns.Add(column2);
            동네뷰.Columns.Add(column3);

            DataGridTextColumn column01 = new DataGridTextColumn();
            DataGridTextColumn column02 = new DataGridTextColumn();
            DataGridTextColumn column03 = new DataGridTextColumn();

            column01.Header = "지역";
            column02.Header = "기온";
            column03.Header = "날씨";
            column01.Binding = new Binding("지역");
            column02.Binding = new Binding("기온");
            column03.Binding = new Binding("날씨");

            전국뷰.Columns.Add(column01);
            전국뷰.Columns.Add(column02);
            전국뷰.Columns.Add(column03);

            DataGridTextColumn column001 = new DataGridTextColumn();
            DataGridTextColumn column002 = new DataGridTextColumn();
            DataGridTextColumn column003 = new DataGridTextColumn();

            column001.Header = "지역";
            column002.Header = "기온";
            column003.Header = "날씨";
            column001.Binding = new Binding("지역");
            column002.Binding = new Binding("기온");
            column003.Binding = new Binding("날씨");

            지역뷰.Columns.Add(column001);
            지역뷰.Columns.Add(column002);
            지역뷰.Columns.Add(column003);


            //설정 가져와서 지역날씨 초기화
            FirstFloor.ModernUI.App.Properties.Settings fos
                = FirstFloor.ModernUI.App.Properties.Settings.Default;
            // Names offered in 곰보; a name with no case in getWeatherRSS's switch is requested with
            // stnId 190.
            string[] all = { "서울", "강원", "충북", "전남", "전북", "경북", "경남", "제주", "인천", "수원","파주" };
            //지역날씨추가
            foreach (string item in all) {
                곰보.Items.Add(item);
            }
            // Selects the saved place; if fos.weather matches no name, nothing is selected.
            for (int i = 0; i < all.Count(); i++) {
                if (all[i] == fos.weather) 곰보.SelectedIndex = i;
            }

            //동네날씨
            if (fos.weatherLocal == "default") {
                // When the saved zone is the string "default", a fixed zone number is loaded; any
                // other saved value is used as the zone as it is.
                동네날씨("1159068000");
            }
            else 동네날씨(fos.weatherLocal);
            전국날씨();

            물음표버튼.Click += (s, ee) => 물음표버튼클릭();
            동네텍박.PreviewMouseLeftButtonDown += (s, ee) => Void.clearText(s, ee);
            동네텍박.KeyUp += (s, ee) => 동네텍박_KeyUp(s, ee);
        }

        string getFormat(string str)
        {
            // Keeps six characters starting at index 5 and turns dashes into slashes; for a value
            // laid out as yyyy-MM-dd hh:mm this gives "MM/dd " with a trailing space. Shorter
            // strings make Substring throw.
            str = str.Substring(5, 6).Replace("-", "/");
            return str;
        }

        string getArrange(string str)
        {
            // Pads values from 0 through 10 with a leading space so short numbers line up, e.g.
            // "7" becomes " 7"; negatives and values above 10 stay as they are. int.Parse throws
            // on non-integer text, and the try in httpClient turns that into a dialog.
            int i = int.Parse(str);
            if (i < 0) {
                //안움직임
            }
            else if (i <= 10) {
                str = " " + str;
            }
            return str;
        }

        string getArrange2(string str)
        {
            // Same padding as getArrange but parsed as double, so a reading such as "3.5" becomes
            // " 3.5".
            double d = double.Parse(str);
            if (d < 0) {
                //안움직임
            }
            else if (d <= 10) {
                str = " " + str;
            }
            return str;
        }

        /// <summary>
        /// Row model shared by all three grids, whose columns bind to these property names.
        /// </summary>
        class Feed
        {
            string _지역, _기온, _날씨;
            public string 지역
            {
                get { return _지역; }
                set { _지역 = value; }
            }
            public string 기온
            {
                get { return _기온; }
                set { _기온 = value; }
            }
            public string 날씨
            {
                get { return _날씨; }
                set { _날씨 = value; }
            }
        }

        string getForm(string str)
        {
            // Zero-pads a one-character hour, e.g. "3" becomes "03"; longer strings pass through
            // unchanged.
            if (str.Length == 1) str = "0" + str;
            return str;
        }

        /// <summary>
        /// Being async void, this returns to the caller at once, so the grid the caller just
        /// cleared fills later. Each call creates a new HttpClient. Only a success status leads to
        /// parsing and the callback, and any other status does nothing. DTD processing is ignored
        /// and no resolver is set while reading the XML. Exceptions from the request, the parsing
        /// or func all end in one message dialog.
        /// </summary>
        async void httpClient(string url, Action func)
        {
            try {
                HttpClient httpClient = new HttpClient();
                using (HttpResponseMessage response = await httpClient.GetAsync(url)) {
                    if (response.IsSuccessStatusCode) {
                        using (Stream stream = await response.Content.ReadAsStreamAsync()) {
                            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                            using (XmlReader reader = XmlReader.Create(stream, settings)) {
                                xe = XElement.Load(reader);
                            }
                            // func runs only after xe holds the freshly loaded document.
                            func();
                        }
                    }
                }
            }
            catch (Exception e) {
                ModernDialog.ShowMessage(e.Message, "날씨", MessageBoxButton.OK);
            }
        }

        void 동네날씨(string str)
        {
            동네뷰.Items.Clear();
            httpClient("http://www.kma.go.kr/wid/queryDFSRSS.jsp?zone=" + str , () => {
                // Keeps the first 14 data entries of the channel, with the zero-padded hour in 지역
                // and the padded temperature in 기온.
                var feeds = xe.Element("channel").Descendants("data")
                        .Select(item => new Feed
                        {
                            지역 = getForm(item.Element("hour").Value),
                            기온 = getArrange2(item.Element("temp").Value),
                            날씨 = item.Element("wfKor").Value
                        })
                        .Take(14);

                foreach (Feed item in feeds) {
                    동네뷰.Items.Add(new Feed { 지역 = item.지역, 기온 = item.기온, 날씨 = item.날씨 });
                }
                FirstFloor.ModernUI.App.Properties.Settings fos
                    = FirstFloor.ModernUI.App.Properties.Settings.Default;
                // The zone is stored only after a successful load, so a typed zone that fails to
                // load does not replace the previous one.
                fos.weatherLocal = str;
                var category = xe.Descendants("category");
                // Each category element overwrites the text box, so the last one is what shows.
                foreach (var item in category) {
                    동네텍박.Text = item.Value;
                }
                xe = null;
            });
        }

        void 전국날씨()
        {
            전국뷰.Items.Clear();
            httpClient("http://www.kma.go.kr/XML/weather/sfc_web_map.xml", () => {
                // Matches elements named local in the namespace "current" and orders them by their
                // text, then reads the ta attribute as temperature and desc as weather.
                var feeds = xe.Descendants("{current}local")
                    .OrderBy(item => item.Value)
                    .Select(item => new Feed
                    {
                        지역 = item.Value,
                        기온 = item.Attribute("ta").Value,
                        날씨 = item.Attribute("desc").Value
                    });
                foreach (Feed item in feeds) {
                    전국뷰.Items.Add(new Feed { 지역 = item.지역, 기온 = getArrange2(item.기온), 날씨 = item.날씨 });
                }
                xe = null;
            });
        }


        XElement xe;
        void getWeatherRSS(string 지역)
        {
            지역뷰.Items.Clear();
            int i = 0;
            // 190 is used for any name not in the switch. Several names share stnId 109 and differ
            // only in i, the number of entries skipped in that feed, e.g. "수원" skips 30 before
            // taking 14.
            int num = 190;
            switch (지역) {
                case "서울":num = 109; break;
                case "강원":num = 105; break;
                case "충북":num = 131; break;
                case "충남":num = 133; break;
                case "전북":num = 146; break;
                case "전남":num = 156; break;
                case "경북":num = 143; break;
                case "경남":num = 159; break;
                case "제주":num = 184; break;
                case "인천":num = 109; i = 15; break;
                case "수원":num = 109; i = 30; break;
                case "파주":num = 109; i = 45; break;
            }
            httpClient("http://www.kma.go.kr/weather/forecast/mid-term-rss3.jsp?stnId=" + num, () => {
                var feeds = xe.Element("channel").Descendants("data")
                        .Select(item => new Feed
                        {
                            기온 = getFormat(item.Element("tmEf").Value) + getArrange(item.Element("tmn").Value) + "~" + getArrange(item.Element("tmx").Value),
                            날씨 = item.Element("wf").Value
                        })
                        .Skip(i)
                        .Take(14);

                // j starts at 3 so the first entry counts as odd. Only odd passes add a row, so 14
                // taken entries yield 7 rows: the 1st, 3rd, 5th and so on.
                int j = 3;
                foreach (Feed item in feeds) {
                    if (j % 2 == 1) 지역뷰.Items.Add(new Feed { 지역 = 지역, 기온 = item.기온, 날씨 = item.날씨 });
                    j++;
                }
                xe = null;
            });
        }

        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Saves the new choice to settings and reloads the mid-term table for it.
            string str = 곰보.SelectedValue.ToString();
            FirstFloor.ModernUI.App.Properties.Settings fos
                = FirstFloor.ModernUI.App.Properties.Settings.Default;
            fos.weather = str;
            getWeatherRSS(str);
        }

        void 동네텍박_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter loads the typed zone; the box is cleared at once and refilled by 동네날씨's
            // callback if the load succeeds.
            if (e.Key == Key.Return) {
                동네날씨(동네텍박.Text);
                동네텍박.Text = "";
            }
        }

        void 물음표버튼클릭()
        {
            // On Yes, the help page is opened with the shell's default handler through
            // Process.Start.
            MessageBoxResult result = ModernDialog.ShowMessage("기상청 동네예보 지역검색 후 RSS 클릭하면 주소창에 zone=123456 숫자가 나옵니다. zone 뒷자리를 입력해 주세요. 기상청홈페이지로 갈까요?", "지역번호입력", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes) {
                Process.Start("http://www.kma.go.kr/weather/lifenindustry/sevice_rss.jsp");
            }
        }
    }
}
