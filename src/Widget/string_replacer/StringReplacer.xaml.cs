/*
 * Provides a tool window that cuts each line of pasted text at the first occurrence of a marker
 * string. Pressing Return in the pattern box or clicking "Do Replacer" runs DoReplace, which
 * validates both boxes, splits the pattern on '/' and, in mode 0, hands the marker to readString.
 * readString walks the input line by line, collects the kept prefixes in the shared StringBuilder
 * and writes them to OutputBox. The mode comes from the checked radio button's Tag; every other
 * mode only shows a placeholder message.
 */
using FirstFloor.ModernUI.App.Widget;
using FirstFloor.ModernUI.Presentation;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static FirstFloor.ModernUI.App.Void;

namespace FirstFloor.ModernUI.App.Widget.string_replacer
{
    /// <summary>
    /// Interaction logic for StringReplacer.xaml
    /// </summary>
    public partial class StringReplacer : Window
    {
        private string[] rtext;
        private string srLine;
        /// <summary>
        /// Usage hints indexed by selectedIndex, so a radio Tag outside 0–3 makes the hint lookups
        /// throw.
        /// </summary>
        private string[] commandTexts = new string[] { "/text", "/startindex /endindex", "/startindex /text", "/text" };
        /// <summary>
        /// Reused across runs; readString empties it after each output.
        /// </summary>
        private StringBuilder SB = new StringBuilder();
        private int selectedIndex;
        public StringReplacer()
        {
            InitializeComponent();

            winPosition(this, close, topmenu);
        }

        private void replace_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                DoReplace();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The two buttons are told apart only by their Content label; any other label copies
            // the output to the clipboard.
            if (((Button)sender).Content.ToString() == "Do Replacer")
                DoReplace();
            else
                Clipboard.SetText(OutputBox.Text);
        }

        private bool isValid()
        {
            // Input must contain non-whitespace text, but the pattern only has to be non-empty, so
            // a lone space passes.
            if (!string.IsNullOrWhiteSpace(InputBox.Text) && PatternBox.Text.Length > 0)
            {
                return true;
            }
            else
            {
                OutputBox.Text = "바꾸려는 텍스트를 하단의 텍스트박스에 입력하시오.\n커맨드 : \n\n" + commandTexts[selectedIndex];
                return false;
            }
        }

        private void DoReplace()
        {
            if (!isValid()) return;
            // For example, "/abc" splits into "" and "abc", so the marker is "abc"; "abc" without
            // a slash gives one element and only the hint is shown; in "/a/b" only "a" is used.
            rtext = PatternBox.Text.Split('/');
            switch (selectedIndex)
            {
                case 0:
                    if (rtext.Length < 2) OutputBox.Text = "커맨드 : " + commandTexts[selectedIndex];
                    else readString(rtext[1]);
                    break;
                default:
                    OutputBox.Text = "준비중";
                    break;
            }
        }

        private void readString(string readText)
        {
            try
            {
                using (StringReader R = new StringReader(InputBox.Text))
                {
                    string content;
                    while ((srLine = R.ReadLine()) != null)
                    {
                        // Example: marker "//" turns "x = 1; // note" into "x = 1; ". An empty
                        // marker (pattern "/") matches at index 0, so every line comes out empty.
                        if (srLine.IndexOf(readText) < 0)
                        {
                            SB.AppendLine(srLine);
                        }
                        else
                        {
                            content = srLine.Substring(0, srLine.IndexOf(readText));
                            SB.AppendLine(content);
                        }
                    }
                    OutputBox.Text = SB.ToString();
                    // Clearing here keeps the next run from appending to this output.
                    SB.Length = 0;
                }

            }
            catch (Exception ex) { OutputBox.Text = ex.Message; }
        }

        private void rChecked(object sender, RoutedEventArgs e)
        {
            // The Tag must parse as an int, or this throws.
            selectedIndex = int.Parse(((RadioButton)sender).Tag.ToString());
        }

        private void rpt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (selectedIndex)
            {
                // Resets the pattern to the leading slash and puts the caret after it, so the
                // marker can be typed straight away.
                case 0: PatternBox.Text = "/"; PatternBox.CaretIndex = PatternBox.Text.Length; break;
                default: OutputBox.Text = PatternBox.Text = "준비중"; break;
            }
        }

        private void tb2_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clears the sample text on the first click, but only while it is unchanged.
            if (InputBox.Text == "add here any contents texts")
                InputBox.Text = "";
        }
    }
}
