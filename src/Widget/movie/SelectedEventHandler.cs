/*
 * Declares a callback type that receives a signed byte and a file path string.
 */
namespace FirstFloor.ModernUI.App.Widget.movie
{
	public delegate void SelectedEventHandler(sbyte i, string filePath);
}
