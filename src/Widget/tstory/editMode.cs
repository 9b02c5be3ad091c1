/*
 * Names three edit modes, including none, implicitly numbered 0 to 2.
 */
namespace FirstFloor.ModernUI.App.Widget.tstory
{
	public enum editMode
	{
		modPost,
		newPost,
		none
	}
}
