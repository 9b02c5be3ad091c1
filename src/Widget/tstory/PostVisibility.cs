/*
 * Lists four post visibility values, implicitly numbered 0 through 3 in declaration order.
 */
namespace FirstFloor.ModernUI.App.Widget.tstory
{
	internal enum PostVisibility
	{
		비공개,
		보호,
		공개,
		발행
	}
}
