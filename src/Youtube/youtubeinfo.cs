/*
 * Lists five YouTube info kinds, implicitly numbered 0 through 4 in declaration order.
 */
namespace FirstFloor.ModernUI.App.Youtube
{
	public enum youtubeinfo
	{
		search,
		today,
		entertain,
		author,
		playlist
	}
}
