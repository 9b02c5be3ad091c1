/*
 * Runs an OAuth implicit-grant login for a Tistory blog inside an Internet Explorer COM instance
 * and keeps the resulting access token. The constructor wires the buttons, loads saved settings
 * and may start 토큰받기시작. That method sends the browser to the authorize URL and hooks 페이지완료, so
 * every finished page runs 토큰얻기, which fills and submits the login form. 토큰받기확인 polls once a
 * second until the URL holds #access_token= or it gives up, then 토큰완료 stores the token and opens
 * the list page. The browser, token, login flag and format buffer are static, so all panel
 * instances share them.
 */
using FirstFloor.ModernUI.App.Properties;
using FirstFloor.ModernUI.Windows.Controls;
using Microsoft.CSharp.RuntimeBinder;
using mshtml;
using SHDocVw;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace FirstFloor.ModernUI.App.Widget.tstory
{
    // TistoryApiPanel.xaml에 대한 상호 작용 논리
    public partial class TistoryApiPanel : UserControl
    {
        public static editMode emode = editMode.none;
        private Uri uri;
        public static string 토큰;
        public static string 블로그url;
        public static string 블로그;
        public static StringBuilder formatBuffer;
        private static string temp;
        public static bool loggedOn;
        private static InternetExplorer ie;
        /// <summary>
        /// Set by the OnQuit handler once the browser has quit, so the next 네비게이트 call creates a
        /// new COM instance instead of reusing the one that has quit.
        /// </summary>
        private static bool 재생성;

        /// <summary>
        /// True after the login button was clicked or the token URL was seen; 토큰받기확인 needs this and
        /// the token URL together to succeed.
        /// </summary>
        private bool 들어갔냐;
        //*************************생성자***************************
        public TistoryApiPanel()
        {
            InitializeComponent();
            // The buffer is static, so each new panel replaces the one that every getStr call
            // shares.
            formatBuffer = new StringBuilder();
            uri = new Uri("/Widget/tstory/t_list.xaml", UriKind.Relative);
            // Creates the browser without showing it, so it is ready before the first token
            // request.
            네비게이트(null);
            AppState.mainWindow.Closing += (x, t) =>
            {
                // Quits only a browser that exists, has not quit and is hidden, so a window shown
                // through 네비게이트(url) stays open.
                if (ie != null && !재생성 && !ie.Visible) ie.Quit();
            };
            갱신.Click += (s, e) => 토큰받기시작();
            정보.Click += (s, e) => 네비게이트("http://helpblog.example/108");
            저장.Click += (s, e) => 정보저장();
            if (Settings.Default.정보저장)
            {
                mail.Text = Settings.Default.t_id;
                pw.Password = 비번();
                blog.Text = 블로그url = Settings.Default.t_blog;
                client_id.Text = Settings.Default.t_api_id;
                callback.Text = Settings.Default.t_callback;
                토큰받기시작();
            }
        }
        private void 정보저장()
        {
            // Every field, the password included, must have non-whitespace text before anything is
            // saved.
            if(validChar(mail)&& validChar(blog) && validChar(client_id) && validChar(callback) && validChar(pw))
            {
                Settings.Default.정보저장 = true;
                Settings.Default.t_id = mail.Text;
                // The password is encrypted with DPAPI for the current Windows user and stored as
                // Base64; 비번 reverses this.
                Settings.Default.t_pw = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(pw.Password), null, DataProtectionScope.CurrentUser));
                Settings.Default.t_blog = 블로그url = blog.Text;
                Settings.Default.t_api_id = client_id.Text;
                Settings.Default.t_callback = callback.Text;
                Settings.Default.Save();
                monitor.Text = "정보저장완료. 토큰갱신하세요.";
            }
            else monitor.Text = "빈 칸에 정보입력必";
        }
        // 저장된 비밀번호는 이 윈도우 사용자로만 풀린다
        private static string 비번()
        {
            // Any failure, such as an empty or malformed t_pw or a different Windows user, returns
            // an empty string instead of throwing.
            try { return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(Settings.Default.t_pw), null, DataProtectionScope.CurrentUser)); }
            catch { return ""; }
        }
        // url을 ie창에 보여줌. null이면 ie만 준비(숨김)
        public static void 네비게이트(string url)
        {
            if (ie == null || 재생성)
            {
                ie = Activator.CreateInstance(Type.GetTypeFromProgID("InternetExplorer.Application")) as InternetExplorer;
                재생성 = false;
                ie.OnQuit += () => 재생성 = true;
            }
            // With null the call only makes sure a browser exists and leaves it hidden.
            if (url == null) return;
            ie.Navigate(url);
            ie.Visible = true;
        }
        private void 토큰받기시작()
        {
            if (string.IsNullOrEmpty(블로그url))
            {
                monitor.Text = "정보저장 후 토큰갱신하세요.";
                return;
            }
            // For example, "myblog.tistory.com" becomes "myblog", while any other host is kept
            // whole.
            블로그 = 블로그url.EndsWith(".tistory.com") ? 블로그url.Substring(0, 블로그url.Length - ".tistory.com".Length) : 블로그url;
            들어갔냐 = false;
            네비게이트(null);
            // Removing the handler before adding it keeps exactly one handler attached when the
            // refresh button is clicked again.
            ie.DocumentComplete -= 페이지완료;
            ie.DocumentComplete += 페이지완료;
            ie.Navigate(getStr("https://www.tistory.com/oauth/authorize?client_id={0}&redirect_uri={1}&response_type=token", Settings.Default.t_api_id, Settings.Default.t_callback));
            monitor.Text = "토큰받는 중...";
            // Polling starts at 0; the counter reaches 7 after seven one-second waits, so the
            // attempt gives up after about seven seconds.
            토큰받기확인(0);
        }
        private void 페이지완료(object pDisp, ref object URL)
        {
            토큰얻기();
        }
        private void 토큰얻기()
        {
            // The browser has already been redirected with the token in the fragment, so only
            // success is recorded.
            if(ie.LocationURL.Contains("#access_token="))
            {
                들어갔냐 = true;
                return;
            }
            // Any page other than the login page, matched by its exact title, clears the flag, so
            // a stray page does not count as logged in.
            if(ie.LocationName!= "로그인 | TISTORY")
            {
                들어갔냐 = false;
                return;
            }
            IHTMLDocument3 doc = (IHTMLDocument3)ie.Document;
            IHTMLElement elem = doc.getElementsByName("loginId").item("loginId", 0);
            elem.setAttribute("value", Settings.Default.t_id, 0);
            IHTMLElement elem2 = doc.getElementsByName("loginPw").item("password", 0);
            elem2.setAttribute("value", 비번(), 0);
            HTMLDocument HtmlDoc = ie.Document as HTMLDocument;
            // The first <button> in the document is clicked as the submit button, and the flag is
            // set before the click that starts the next navigation.
            IHTMLElement element = HtmlDoc.getElementsByTagName("button").item(Type.Missing, 0);
            들어갔냐 = true;
            element.click();
        }
        private async void 토큰받기확인(int i)
        {
            if (들어갔냐 && ie.LocationURL.Contains("#access_token="))   
            {
                // The handler is detached on both success and timeout, so later pages in the
                // shared browser do not trigger the login again.
                ie.DocumentComplete -= 페이지완료;
                토큰완료();
                return;
            }
            if (i> 6)
            {
                ie.DocumentComplete -= 페이지완료;
                monitor.Text = "토큰받기 실패. 정보를 확인하고 토큰갱신하세요.";
                return;
            }
            await Task.Delay(1000);
            토큰받기확인(i + 1);
        }
        private void 토큰완료()
        {
            try
            {
                // The token is read from the part of the redirect URL that follows the first '='.
                토큰 = ie.LocationURL.Split('=')[1];
                monitor.Text = "받은 토큰: " + 토큰;
                loggedOn = true;
                // Goes to the t_list.xaml page set up in the constructor, using this panel as the
                // source.
                AppState.link.LinkNavigator.Navigate(uri, this, null);
            }
            catch (Exception e)
            {
                ModernDialog.ShowMessage(e.Message, "티스토리", MessageBoxButton.OK);
            }
        }
        private bool validChar(TextBox ob)
        {
            // Text that holds only whitespace counts as empty.
            if (string.IsNullOrEmpty(ob.Text) || string.IsNullOrWhiteSpace(ob.Text)) return false;
            else return true;
        }
        private bool validChar(PasswordBox ob)
        {
            if (string.IsNullOrEmpty(ob.Password) || string.IsNullOrWhiteSpace(ob.Password)) return false;
            else return true;
        }
        /// <summary>
        /// Each overload formats into the shared static buffer and then clears it, so the next call
        /// starts empty; the result also stays in the static temp.
        /// </summary>
        public static string getStr(string a, string b)
        {
            temp = formatBuffer.AppendFormat(a, b).ToString();
            formatBuffer.Length = 0;
            return temp;
        }
        public static string getStr(string a, string b, string c)
        {
            temp = formatBuffer.AppendFormat(a, b, c).ToString();
            formatBuffer.Length = 0;
            return temp;
        }
        public static string getStr(string a, string b, string c, string d)
        {
            temp = formatBuffer.AppendFormat(a, b, c, d).ToString();
            formatBuffer.Length = 0;
            return temp;
        }
        public static string getStr(string a, string b, string c, string d, string e)
        {
            temp = formatBuffer.AppendFormat(a, b, c, d, e).ToString();
            formatBuffer.Length = 0;
            return temp;
        }
        public static string getStr(string a, string b, string c, string d, int e, string f, string g)
        {
            temp = formatBuffer.AppendFormat(a, b, c, d, e, f, g).ToString();
            formatBuffer.Length = 0;
            return temp;
        }
        public static string getStr(string a, string b, string c, string d, int e, string f, string g, string h)
        {
            temp = formatBuffer.AppendFormat(a, b, c, d, e, f, g, h).ToString();
            formatBuffer.Length = 0;
            return temp;
        }
    }
    /// <summary>
    /// Plain data holder with four string properties, each read and written through its own private
    /// field.
    /// </summary>
    public class TistoryAPI{
        private string _v;
        private string _rc;
        private string _d;
        private string _c;
        public string 제목 { get => _v; set => _v = value; }
        public string 댓글 { get => _rc; set => _rc = value; }
        public string 날짜 { get => _d; set => _d = value; }
        public string 번호 { get => _c; set => _c = value; }
    }
}
