/*
 * Loads a daily reading page into the embedded browser and turns it into markup text. The page is
 * chosen by a six-digit code: four date digits from today ("MMdd") plus a two-digit suffix. When a
 * page finishes loading, its table cells are scanned in order and the wanted text is collected
 * into one fragment. That fragment is shown in tb1 and copied to the clipboard. The builder sb is
 * shared by building the URL and building the fragment, and it is emptied after each use. A
 * three-second timer then puts the title and button labels back.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using mshtml;

namespace FirstFloor.ModernUI.App.Widget.텍스트에디터
{
    public partial class 성경
    {
        /// <summary>
        /// Used both for the URL in navigate and for the output in getTextFromWeb; each use expects
        /// it to start empty.
        /// </summary>
        StringBuilder sb;
        HTMLDocument doc;
        IHTMLElementCollection tdCollection;
        IHTMLElementCollection liCollection;
        string date;
        string warn;
        string titleText;
        string copiedText;
        string copyText;
        int dateNum;

        System.Windows.Threading.DispatcherTimer timer;
        
        public 성경()
        {
            InitializeComponent();
            Void.winPosition(this, close, topmenu);
            titleText = "티스토리 텍스트 업로더";
            copiedText = "클립보드로 복사완료";
            copyText = "클립보드로 복사";

            sb = new StringBuilder();
            wb.LoadCompleted += (s, e) =>
            {
                getTextFromWeb();
            };

            // For example, March 5 gives "0305" + "00" = "030500".
            주소.Text = date = DateTime.Now.ToString("MMdd") + "00";
            warn = "텍스트형식 총6자리, 날짜는 0000이며, 구약은00, 신약은 01";
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(3);
            // The timer stops itself, so the labels are reset once per Start.
            timer.Tick += (s, e) =>
            {
                title.Text = titleText;
                clbutton.Content = copyText; 
                timer.Stop();
            };
            title.Text = titleText;
            navigate();
        }

        /// <summary>
        /// Cells before the one starting with the heading text are skipped. A cell starting with "-
        /// " ends the scan. Cells ending in ")" become centred subheadings. The first cell
        /// containing both ':' and '-' switches to verse mode, and later cells are added as verse
        /// lines.
        /// </summary>
        void getTextFromWeb()
        { doc = wb.Document as HTMLDocument;
            tdCollection = doc.getElementsByTagName("td");
            liCollection = doc.getElementsByTagName("li");
            string inner = null;

            bool inReading = false;
            bool inVerses = false;
            bool foldOpened = false;
            foreach(IHTMLElement e in tdCollection)
            {
                inner = e.innerText;
                if (inner == null) continue;
                if (inReading)
                {
                    if (inner.StartsWith("- "))
                    {
                        // The closing paragraph tag and fold marker are written only here, when
                        // the end cell is reached.
                        sb.AppendLine("\n</P>_M#]");

                        break;
                    }
                    else if (inner.Trim().EndsWith(")"))
                    {
                        if (foldOpened)
                            sb.AppendFormat("\n</P><P style=\"TEXT-ALIGN: center\"><br />{0}</P><P>", inner);
                        else
                        {
                            // The first subheading closes the opening paragraph and opens the fold
                            // block; later subheadings only start a new centred paragraph.
                            sb.AppendFormat("</P>\n[#M_더보기|접기|<P style=\"TEXT-ALIGN: center\"><br />{0}</P><P>", inner);
                            foldOpened = true;
                        }
                            
                    }
                    else
                    {
                        if (inVerses)
                        {
                            // Only cells of at most five lines are appended; longer cells are
                            // passed over.
                            if (inner.Split('\n').Length <= 5)
                            {
                                sb.Append("<br />");
                                sb.AppendLine(inner.Replace("\n", "\n<br />"));
                            }
                        }
                        else
                        {
                            if (inner.Contains(":") && inner.Contains("-"))
                            {
                                inVerses = true;
                                sb.AppendFormat("<br />\n{0}", inner.Replace("\n", "\n<br />"));
                            }
                        }
                    }
                }
                else
                {
                    if (inner.StartsWith("365 일독성경"))
                    {
                        inReading = true;
                        
                        // Removes the heading prefix and the " (1)" and " (2)" markers, leaving
                        // the rest of the heading text.
                        sb.AppendFormat("<P><br />{0}", inner.Replace("365 일독성경 ", "").Replace(" (1)", "").Replace(" (2)", ""));
                    }
                }
            }

            tb1.Text = sb.ToString();
            // The clipboard is overwritten on every completed load.
            Clipboard.SetText(tb1.Text);
            // Emptied here so the next navigate starts with a clean builder.
            sb.Length = 0;
            title.Text = copiedText;
            clbutton.Content = copiedText;
            timer.Start();
        }
        void navigate()
        {
            // A blank box falls back to today's code.
            if (string.IsNullOrWhiteSpace(주소.Text)) 주소.Text = date;
            sb.AppendFormat("http://www.holybible.or.kr/B_GAE/cgi/365bibleftxt.php?FN={0}", 주소.Text);
            wb.Navigate(sb.ToString());
            sb.Length = 0;
        }

        bool isValid()
        {
            bool isValid = int.TryParse(주소.Text, out dateNum);
            if (isValid)
            {
                string num = 주소.Text;
                // The code needs exactly six digits, and its first four must be at most 1231. For
                // example, "123101" passes and "130000" fails.
                if (num.Length == 6 && num.All(char.IsDigit))
                {
                    if (int.Parse(num.Substring(0, 4)) <= 1231)
                        isValid = true;
                    else
                        isValid = false;
                }
                else
                    isValid = false;
            }
            
            // On failure the box shows the warning instead of the typed code, so the user has to
            // retype it.
            if(!isValid) 주소.Text = warn;
            return isValid;
        }

        private void 구약_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isValid())
            {
                // Keeps the four date digits and replaces the suffix, for example "030501" becomes
                // "030500".
                주소.Text = 주소.Text.Substring(0, 4) + "00";
                navigate();
            }
        }

        private void 신약_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isValid())
            {
                주소.Text = 주소.Text.Substring(0, 4) + "01";
                navigate();
            }
        }

        private void clbutton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Copies whatever tb1 holds now, including any manual edits.
            Clipboard.SetText(tb1.Text);
        }

        private void 주소_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (isValid())
                {
                    // Enter navigates with the suffix exactly as typed.
                    navigate();
                }
            }
        }
    }
}
