/*
 * Lists two post options, implicitly valued 0 and 1 in declaration order.
 */
namespace FirstFloor.ModernUI.App.Widget.tstory
{
	internal enum PostOptions
	{
		카테고리,
		visibility
	}
}
