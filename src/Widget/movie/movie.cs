/*
 * Connects buttons on the window in AppState.movieWin to handlers that restyle subtitle text: a
 * font dialog, one-step size changes, and alignment cycling for two subtitle blocks. The font and
 * size handlers act on the static 자막친구들.subTitle, which points at the text block of whichever
 * 자막친구들 control was built last, and do nothing while it is null. The alignment handlers instead
 * reach moviePlayer.자막친구1 and 자막친구2 and wait for the matching readComplete flag. AppState.movieWin
 * must be set before construction, and each new instance adds another handler to every button.
 */
namespace FirstFloor.ModernUI.App.Widget.movie
{
    class movie
    {
        public movie()
        {
            var movieWin = AppState.movieWin;
            movieWin.Align1.Click += Align1_Click;
            movieWin.Align2.Click += Align2_Click;
            movieWin.Font.Click += fontClick;
            movieWin.textUp.Click += (s,e)=> textEnc();
            movieWin.textDown.Click += (s, e) => textDec();
        }

        /// <summary>
        /// Copies the WPF text settings into a WinForms FontDialog and, only on OK, copies the
        /// choices back, so Cancel leaves the subtitle untouched.
        /// </summary>
        private void fontClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (자막친구들.subTitle == null)
                return;

            var ss = 자막친구들.subTitle;

            System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog();
            fd.ShowColor = true;
            // The foreground must be a SolidColorBrush for this cast to succeed; its alpha is
            // dropped because the dialog colour is always built opaque.
            System.Windows.Media.SolidColorBrush color = (System.Windows.Media.SolidColorBrush)ss.Foreground;
            fd.Color = System.Drawing.Color.FromArgb(255, color.Color.R, color.Color.G, color.Color.B);
            System.Drawing.FontStyle fStyle = System.Drawing.FontStyle.Regular;
            // Only underline and strikethrough map to GDI styles; other decoration locations are
            // not shown in the dialog and are lost when OK clears the collection.
            foreach (System.Windows.TextDecoration vDeco in ss.TextDecorations)
            {
                if (vDeco.Location == System.Windows.TextDecorationLocation.Underline)
                    fStyle |= System.Drawing.FontStyle.Underline;
                if (vDeco.Location == System.Windows.TextDecorationLocation.Strikethrough)
                    fStyle |= System.Drawing.FontStyle.Strikeout;
            }
            if (ss.FontStyle == System.Windows.FontStyles.Italic) fStyle |= System.Drawing.FontStyle.Italic;
            // Only exactly Bold counts, so a weight such as SemiBold opens as regular and is reset
            // to Normal on OK.
            if (ss.FontWeight == System.Windows.FontWeights.Bold) fStyle |= System.Drawing.FontStyle.Bold;
            fd.Font = new System.Drawing.Font(ss.FontFamily.ToString(), (float)ss.FontSize, fStyle);

            System.Drawing.Color col;
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                col = fd.Color;
                ss.Foreground = new System.Windows.Media.SolidColorBrush
                    (System.Windows.Media.Color.FromArgb(255, col.R, col.G, col.B));
                ss.FontFamily = new System.Windows.Media.FontFamily(fd.Font.Name);
                ss.FontSize = fd.Font.Size;
                // Decorations are rebuilt from scratch so unticking underline or strikeout in the
                // dialog actually removes them.
                ss.TextDecorations.Clear();

                if (fd.Font.Strikeout)
                {
                    ss.TextDecorations.Add(new System.Windows.TextDecoration
                        (System.Windows.TextDecorationLocation.Strikethrough,
                        null, 0,
                        System.Windows.TextDecorationUnit.FontRecommended,
                        System.Windows.TextDecorationUnit.FontRecommended)
                    );
                }
                if (fd.Font.Underline)
                {
                    ss.TextDecorations.Add(new System.Windows.TextDecoration
                     (System.Windows.TextDecorationLocation.Underline,
                     null, 0,
                     System.Windows.TextDecorationUnit.FontRecommended,
                     System.Windows.TextDecorationUnit.FontRecommended)
                    );
                }

                // Italic and bold are set in both directions, so clearing them in the dialog turns
                // them off here too.
                if (fd.Font.Italic) ss.FontStyle = System.Windows.FontStyles.Italic;
                else ss.FontStyle = System.Windows.FontStyles.Normal;
                if (fd.Font.Bold) ss.FontWeight = System.Windows.FontWeights.Bold;
                else ss.FontWeight = System.Windows.FontWeights.Normal;
            }
        }
        /// <summary>
        /// Grows the subtitle by one unit and stores the new size in the setting that 자막친구들 reads
        /// at construction, e.g. 20 becomes 21.
        /// </summary>
        private void textEnc()
        {
            if (자막친구들.subTitle == null)
                return;
            자막친구들.subTitle.FontSize = 자막친구들.subTitle.FontSize + 1;
            Properties.Settings.Default.fontSize = 자막친구들.subTitle.FontSize;
        }
        private void textDec()
        {
            // Sizes at or below 1 stop shrinking, e.g. 2 steps down to 1 and further clicks are
            // ignored; a size such as 1.5 still drops to 0.5.
            if (자막친구들.subTitle == null || 자막친구들.subTitle.FontSize <= 1)
                return;

            자막친구들.subTitle.FontSize = 자막친구들.subTitle.FontSize - 1;
            Properties.Settings.Default.fontSize = 자막친구들.subTitle.FontSize;
        }

        /// <summary>
        /// Cycles the first subtitle Left, Center, Right and back to Left; any other alignment such
        /// as Justify also goes to Left.
        /// </summary>
        private void Align1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!moviePlayer.readComplete1) return;
            System.Windows.TextAlignment now = moviePlayer.자막친구1.자막친구들텍스트블럭.TextAlignment;
            if (now == System.Windows.TextAlignment.Left)
                moviePlayer.자막친구1.자막친구들텍스트블럭.TextAlignment = System.Windows.TextAlignment.Center;
            else if (now == System.Windows.TextAlignment.Center)
                moviePlayer.자막친구1.자막친구들텍스트블럭.TextAlignment = System.Windows.TextAlignment.Right;
            else
                moviePlayer.자막친구1.자막친구들텍스트블럭.TextAlignment = System.Windows.TextAlignment.Left;
        }
        /// <summary>
        /// Same cycle as Align1_Click, applied to the second subtitle once its readComplete2 flag
        /// is set.
        /// </summary>
        private void Align2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!moviePlayer.readComplete2) return;
            System.Windows.TextAlignment now = moviePlayer.자막친구2.자막친구들텍스트블럭.TextAlignment;
            if (now == System.Windows.TextAlignment.Left)
                moviePlayer.자막친구2.자막친구들텍스트블럭.TextAlignment = System.Windows.TextAlignment.Center;
            else if (now == System.Windows.TextAlignment.Center)
                moviePlayer.자막친구2.자막친구들텍스트블럭.TextAlignment = System.Windows.TextAlignment.Right;
            else
                moviePlayer.자막친구2.자막친구들텍스트블럭.TextAlignment = System.Windows.TextAlignment.Left;
        }
    }
}
