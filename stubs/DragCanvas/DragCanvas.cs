namespace WPF.JoshSmith.Controls { public class DragCanvas : System.Windows.Controls.Canvas {} }
