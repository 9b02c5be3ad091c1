/*
 * Declares a callback type that receives one signed byte, ranging from -128 to 127.
 */
namespace FirstFloor.ModernUI.App.Youtube
{
	public delegate void SelectedEventHandler(sbyte num);
}
