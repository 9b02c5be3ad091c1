/*
 * Full-height side window that works in one of two modes, chosen by isDialog. In key mode it asks
 * for an API key: typing go and pressing Enter opens the key page in a mini window, and a later
 * Enter with longer text stores it in picKey and calls goConfirm on AppState.pic. In help mode it
 * shows shortcut help, and Enter runs slash commands typed into tb.
 */
using FirstFloor.ModernUI.App.Dialog;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace FirstFloor.ModernUI.App.Dialog
{
    /// <summary>
    /// Alert.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Alert : Window
    {
        /// <summary>
        /// Set once go has been entered; until then, Enter with any other text does nothing.
        /// </summary>
        bool isGo;

        private void confirm()
        {
            메세지.Text = "API키를 확인중입니다.";
            Properties.Settings.Default.picKey = tb.Text;
            AppState.pic.goConfirm();
        }
        private void command(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (tb.Text == "go")
                {
                    isGo = true;
                    Void.miniWindow("https://www.flickr.com/services/api/keys/", 1200);
                    tb.Text = "api key를 발급받은 다음, 여기에 입력 후 엔터를 눌러주세요";
                }
                else if (tb.Text.Length > 5)
                {
                    // Text of five characters or fewer is ignored, so a key is submitted only
                    // after go and a longer entry.
                    if (isGo)
                    {
                        confirm();
                    }
                }
            }
        }
        public Alert(string message, bool isDialog, string key)
        {
            InitializeComponent();
            
            if (isDialog)
            {
                Width = Void.mainWidth;
                this.Left = Void.mainLeft;
                메세지.FontSize = 12;
                메세지.Margin = new Thickness(0);
                메세지.Padding = new Thickness(5);
                메세지.Text = ("flicker api key가 필요합니다. 키를 발급받으러 가려면, " +
                    "하단 커맨드창에 go 를 입력한 후 엔터를 눌러 주세요. " +
                    "그렇지 않은 경우, Esc키를 눌러 주세요.");
                tb.FontSize = 12;
                tb.Margin = new Thickness(0);
                tb.Padding = new Thickness(5);
                tb.Text = "";
                tb.KeyDown += (s, e) => command(e);
                KeyDown += (s, e) => { if (e.Key == Key.Escape) Close(); };
                // Unless the picture window has confirmed the key, closing this dialog resets
                // picKey to "none" and closes the picture window as well.
                Closing += (s, e) => { if (!AppState.pic.confirmed) { Properties.Settings.Default.picKey = "none"; AppState.pic.Close(); } };
            }
            else
            {
                // Takes the screen width left over beside the main window and sits on the opposite
                // side. It goes just right of the main window when that window is at Left 0, and
                // at Left 0 otherwise.
                Width = Num.pscreenWidth - Void.mainWidth;
                if (Void.mainLeft == 0)
                {
                    Left = Void.mainWidth;
                }
                else
                {
                    Left = 0;
                }
                메세지.Text = "ESC 키 : 도움말 닫기\n" +
                        "F3 : 음악플레이어 폴더 일괄변경(트리선택 후)\n" +
                        "F4 : 음악플레이어 파일 일괄변경(트리선택 후)\n" +
                        "F8 : 덕 숨기기/보이기\n";
       
                KeyDown += (s, e) => keyEvent(e);
            }

            Height = Num.pscreenHeight;
            Top = 0;
            tb.PreviewMouseLeftButtonUp += (s, e) =>
            {
                tb.Text = "";
            };
        }
	
        private void keyEvent(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                        // Commands look like "/test" or "/url/<address>"; splitting "/test" on '/'
                        // gives ["", "test"], so index 1 holds the command word.
                        if (tb.Text.Split('/').Length < 2) break;
                        switch (tb.Text.Split('/')[1])
                        {
                            case "test":
                                MyBool.TESTMODE = true;
                                break;
                            case "url":
                                if (tb.Text.Split('/').Length < 3) break;
                                // For "/url/<address>", the substring starts five characters after
                                // the index of "/url/", leaving only <address>; it must be
                                // absolute for the Uri constructor.
                                AppState.미디어.Source = new Uri(tb.Text.Substring(tb.Text.IndexOf("/url/") + 5), UriKind.Absolute);
                                // Removing before adding keeps a single 열리면재생 subscription across
                                // repeated /url commands, so each opened source triggers Play
                                // once.
                                AppState.미디어.MediaOpened -= 열리면재생;
                                AppState.미디어.MediaOpened += 열리면재생;
                                break;

                        }
                        break;
                case Key.Escape:
                    Close();
                    break;
            }
        }

        private static void 열리면재생(object sender, RoutedEventArgs e)
        {
            AppState.미디어.Play();
        }

    }


}
