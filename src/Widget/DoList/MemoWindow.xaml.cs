/*
 * Keeps a list of title/text memos in memoList, loading them from memo_list.txt under the working
 * directory when the window opens and writing them back on close if anything was added or removed.
 * Each memo is stored as a "[title]" line followed by a "[text]...[/text]" block that may span
 * several lines. readFromFile parses that layout, and updateToFile produces it through makeStr.
 * Both use the shared StringBuilder sb as a scratch buffer and clear it after each use. Clicking
 * into either input box clears it when its text already matches a listed memo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Text;

namespace FirstFloor.ModernUI.App.Widget.DoList
{
    /// <summary>
    /// MemoWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MemoWindow : Window
    {
        /// <summary>
        /// One row of memoList. The remove handler matches rows by reference, and the click
        /// handlers compare their title and text strings.
        /// </summary>
        public class MemoItem
        {
            public string title { get; set; }
            public string text { get; set; }
        }

        /// <summary>
        /// Tag strings of the currently checked check boxes, kept without duplicates.
        /// </summary>
        private List<string> st;
        private string addr;
        /// <summary>
        /// Set by the add and remove handlers; the Closing handler rewrites the file only when it
        /// is true.
        /// </summary>
        private bool isChanged;
        /// <summary>
        /// True while the constructor runs, so CheckBox_Unchecked ignores events raised during
        /// setup.
        /// </summary>
        private bool block;
        private StringBuilder sb;


        public MemoWindow()
        {
            // Set before InitializeComponent so that check box events raised while the XAML loads
            // are ignored by the unchecked handler.
            block = true;

            InitializeComponent();
            Void.winPosition(this, close, topmenu);
  
            st = new List<string>();
            sb = new StringBuilder();
            addr = String.Concat(Directory.GetCurrentDirectory(), "/minichat_data/memo_list.txt");
     

            //이미 추가한 메모의 글만 지운다
            mCont.PreviewMouseLeftButtonDown +=  (s, e) => { if (memoList.Items.Cast<MemoItem>().Any(m => m.text == mCont.Text)) mCont.Text = ""; };
            // Matching is exact string equality, so a box whose text was edited after adding keeps
            // its contents.
            mSubj.PreviewMouseLeftButtonDown +=  (s, e) => { if (memoList.Items.Cast<MemoItem>().Any(m => m.title == mSubj.Text)) mSubj.Text = ""; };

            // Runs after InitializeComponent because parsed memos are added straight into
            // memoList.Items.
            readFromFile();

            Closing +=  (s, e) =>
           {
               if (isChanged) updateToFile();
           };

            block = false;
        }


        private void readFromFile()
        {
            // A missing file is created empty with UTF-8 encoding and nothing is loaded; the next
            // save overwrites it.
            if (!File.Exists(addr))
            {
                using (StreamWriter s = new StreamWriter(File.Open(addr, FileMode.Create), Encoding.UTF8))
                {

                }
            }
            else
            {
                using (FileStream fs = new FileStream(addr, FileMode.OpenOrCreate))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        string line = sr.ReadLine();
                        string[] title_text = new string[2] { "", "" };

                        // A title line sets the current title, which stays in effect for the text
                        // blocks that follow. A text block on one line is added at once; otherwise
                        // lines are collected in sb with "\n" until one ends with "[/text]".
                        // Example: "[text]a" then "b[/text]" gives sb "[text]a\n", then "a\nb" as
                        // the memo text.
                        while (line != null)
                        {
                            // Only the prefix "[tit" is tested, while Replace strips the full
                            // "[title]" marker.
                            if (line.StartsWith("[tit"))
                            {
                                title_text[0] = line.Replace("[title]", "");
                            }
                            else if (line.StartsWith("[text]") && line.EndsWith("[/text]"))
                            {
                                title_text[1] = line.Replace("[text]", "").Replace("[/text]", "");
                                memoList.Items.Add(new MemoItem() { title = title_text[0], text = title_text[1] });
                            }
                            else if (line.EndsWith("[/text]"))
                            {
                                sb.Append(line);
                                title_text[1] = sb.ToString().Replace("[text]", "").Replace("[/text]", "");
                                // Clearing sb here makes the next multi-line block start empty.
                                sb.Length = 0;
                                memoList.Items.Add(new MemoItem() { title = title_text[0], text = title_text[1] });
                            }
                            else
                            {
                                sb.AppendFormat("{0}\n", line);
                            }

                            line = sr.ReadLine();
                        }
                    }
                }
            }

        }


        /// <summary>
        /// FileMode.Create truncates the file, so the list as it stands fully replaces what was
        /// saved. Each memo becomes two WriteLine calls, and a text containing newlines spans
        /// several lines that readFromFile rejoins.
        /// </summary>
        private void updateToFile()
        {
            using (FileStream fs = new FileStream(addr, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    foreach (MemoItem m in memoList.Items)
                    {
                        sw.WriteLine(makeStr(m.title, true));
                        sw.WriteLine(makeStr(m.text, false));
                    }
                }
            }
        }


        /// <summary>
        /// Formats one tagged line in the shared sb and resets sb before returning, so repeated
        /// calls don't accumulate. Example: ("hi", false) returns "[text]hi[/text]".
        /// </summary>
        private string makeStr(string str, bool isTitle)
        {
            if (isTitle) sb.AppendFormat("[title]{0}", str);
            else sb.AppendFormat("[text]{0}[/text]", str);

            str = sb.ToString();
            sb.Length = 0;

            return str;
        }


        private void Button_add_Click(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(mCont.Text))
            {
                // A blank title is replaced by the current date and time in the default format.
                if(String.IsNullOrWhiteSpace(mSubj.Text)) mSubj.Text = DateTime.Now.ToString();

                memoList.Items.Add(new MemoItem() { title = mSubj.Text, text = mCont.Text });
                isChanged = true;
            }
        }

    

        private void Button_remove_Click(object sender, RoutedEventArgs e)
        {
            // Selected items are copied first because removing from Items also changes
            // SelectedItems, which would break enumeration over it.
            var 선택 = new List<MemoItem>();
            foreach (MemoItem m in memoList.SelectedItems)
            {
                선택.Add(m);
            }

            foreach (MemoItem s in 선택)
            {
                foreach (MemoItem m in memoList.Items)
                {
                    if (m == s)
                    {
                        memoList.Items.Remove(m);
                        // The break leaves the inner loop right after Remove, before the modified
                        // Items collection is enumerated again.
                        break;
                    }
                }
            }

            // Set even when nothing was selected, which only causes an extra rewrite on close.
            isChanged = true;
        }

      
      
        private void line_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return appends a newline and moves the caret to the end, whatever its position was.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                TextBox tb = (TextBox)sender;
                tb.Text += "\n";
                tb.CaretIndex = tb.Text.Length;
            }
        }
       

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            string str = ((CheckBox)sender).Tag.ToString();
            if (!st.Contains(str)) st.Add(str);
        }
        
     

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Ignored while block is true; the checked handler has no such guard.
            if (block) return;

            string str = ((CheckBox)sender).Tag.ToString();
            if (st.Contains(str)) st.Remove(str);
        }
    }
}
