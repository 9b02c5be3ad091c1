/*
 * Renames every file in one folder whose name contains a search text, using a "/rep" or "/del"
 * command typed into 명령 and run on Enter. The folder comes from a folder dialog when node is null,
 * or from node.Tag otherwise. After each batch the list is read again from disk. With a node,
 * matching [list] lines in music_list.txt are rewritten to the new names, and closing the window
 * sets DialogResult to true if any file changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.App.Widget.Music
{
    /// <summary>
    /// 폴더 안 파일이름 일괄변경.
    /// 음악재생기의 서브노드(Tag 폴더경로)로 열면 그 폴더를 다루고 music_list.txt의 [list] 줄도 새 이름으로 고친다.
    /// </summary>
    public partial class fileRenamer : Window
    {
        /// <summary>
        /// Null means a standalone window. Non-null turns on the music_list.txt rewrite and the '^'
        /// check in 명령읽기.
        /// </summary>
        TreeViewItem node;
        string 폴더;
        /// <summary>
        /// Set only when a node is present and at least one file was renamed.
        /// </summary>
        bool 바뀜;

        public fileRenamer(TreeViewItem node)
        {
            InitializeComponent();
            Void.winPosition(this, close, topmenu);
            this.node = node;

            if (node == null)
            {
                // The folder dialog opens once the window has loaded; cancelling it closes the
                // window again.
                Loaded += (s, e) => 폴더선택();
            }
            else
            {
                폴더 = node.Tag.ToString();
                폴더이름.Text = node.Header.ToString();
                목록채우기();
                Closing += (s, e) => { if (바뀜) DialogResult = true; }; //음악재생기가 updateTreeNode로 목록을 다시 읽는다
            }
            Loaded += (s, e) => 명령.Focus();
        }

        void 폴더선택()
        {
            var fld = new System.Windows.Forms.FolderBrowserDialog();
            if (fld.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                if (MyList.window.Contains(this)) MyList.window.Remove(this);
                Close();
                return;
            }
            폴더 = fld.SelectedPath;
            폴더이름.Text = 폴더;
            목록채우기();
        }

        void 목록채우기()
        {
            파일목록.Items.Clear();
            if (!Directory.Exists(폴더))
            {
                ModernDialog.ShowMessage(폴더 + " 폴더가 없습니다.", "파일매니저", MessageBoxButton.OK);
                return;
            }
            // Takes only the files directly in the folder, not subfolders, and sorts them with the
            // default string comparer.
            List<string> files = Directory.GetFiles(폴더).Select(f => Path.GetFileName(f)).ToList();
            files.Sort();
            foreach (string name in files)
            {
                파일목록.Items.Add(name);
            }
        }

        void 명령_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            string 찾을, 바꿀;
            if (!명령읽기(명령.Text, out 찾을, out 바꿀))
            {
                결과.Text = "읽을 수 없는 명령어입니다. 바뀐 파일이 없습니다.";
                return;
            }
            이름바꾸기(찾을, 바꿀);
            명령.Text = "";
        }

        /// <summary>
        /// 음악재생기 일괄변경과 같은 명령어 : /rep /기존문자 /교체할문자, /del /지울문자
        /// </summary>
        bool 명령읽기(string text, out string 찾을, out string 바꿀)
        {
            찾을 = 바꿀 = null;
            string[] s = text.Split('/');
            // Example: "/rep /a /b" splits into "", "rep ", "a ", "b" (four pieces). A command
            // that does not start with '/' leaves s[0] non-blank and is rejected.
            if (s.Length < 3 || s[0].Trim() != "") return false;
            // Removes one trailing space from every piece except the last, so "a " becomes "a".
            // The replacement text in the last piece is kept exactly as typed.
            for (int i = 1; i < s.Length - 1; i++)  //명령 사이의 띄어쓰기 한 칸은 구분자
            {
                if (s[i].EndsWith(" ")) s[i] = s[i].Substring(0, s[i].Length - 1);
            }
            string 명령어 = s[1].Trim();
            // "/del /x" splits into three pieces, giving 찾을 "x" and 바꿀 "".
            if (명령어 == "rep" && s.Length == 4) 바꿀 = s[3];
            else if (명령어 == "del" && s.Length == 3) 바꿀 = "";
            else return false;
            찾을 = s[2];
            // An empty search text is refused, because String.Replace throws on an empty old
            // value.
            if (찾을 == "") return false;
            if (node != null && 바꿀.Contains("^")) return false;  //music_list.txt의 구분자
            return true;
        }

        void 이름바꾸기(string 찾을, string 바꿀)
        {
            if (!Directory.Exists(폴더)) return;
            if (node != null && AppState.미디어 != null && AppState.미디어.Source != null) AppState.미디어.Source = null;

            var 바뀐이름 = new Dictionary<string, string>();
            var 실패 = new List<string>();
            foreach (string path in Directory.GetFiles(폴더))
            {
                string 이름 = Path.GetFileName(path);
                if (!이름.Contains(찾을)) continue;
                // Every occurrence is replaced. For example, "/del /a" turns "a_a.mp3" into
                // "_.mp3".
                string 새이름 = 이름.Replace(찾을, 바꿀);
                try
                {
                    // File.Move throws if the target name already exists. The error is collected
                    // in 실패, that file keeps its name, and the loop goes on.
                    File.Move(path, Path.Combine(폴더, 새이름));
                    // Keyed by the old file name, which is the last field of a [list] line.
                    바뀐이름[이름] = 새이름;
                }
                catch (Exception ex)
                {
                    실패.Add(이름 + " : " + ex.Message);
                }
            }

            if (node != null && 바뀐이름.Count > 0)
            {
                Void.tryCatch("music_list.txt", () => 목록파일고치기(바뀐이름));
                바뀜 = true;
            }
            목록채우기();
            // Counts only the moves that succeeded.
            결과.Text = 바뀐이름.Count + "개 파일 이름을 바꿨습니다.";
            if (실패.Count > 0)
            {
                ModernDialog.ShowMessage("바꾸지 못한 파일 :\n" + string.Join("\n", 실패), "파일매니저", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// [list]^uid^서브노드이름^파일이름 줄을 새 파일이름으로 고친다
        /// </summary>
        void 목록파일고치기(Dictionary<string, string> 바뀐이름)
        {
            string 주소 = Str.directory("music_list.txt");
            if (!File.Exists(주소)) return;
            string uid = node.Uid;
            string header = node.Header.ToString();
            string[] lines = File.ReadAllLines(주소);
            for (int i = 0; i < lines.Length; i++)
            {
                if (!lines[i].StartsWith("[li")) continue;
                string[] sp = lines[i].Split('^');
                // Only lines with exactly four fields, the same uid and header as the node, and a
                // renamed file are changed. For example, "[list]^7^Jazz^a.mp3" with a.mp3→b.mp3
                // becomes "[list]^7^Jazz^b.mp3".
                if (sp.Length == 4 && sp[1] == uid && sp[2] == header && 바뀐이름.ContainsKey(sp[3]))
                {
                    lines[i] = string.Format("[list]^{0}^{1}^{2}", sp[1], sp[2], 바뀐이름[sp[3]]);
                }
            }
            // The whole file is written back even when no line matched.
            File.WriteAllLines(주소, lines);
        }
    }
}
