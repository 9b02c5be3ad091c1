/*
 * Enumerates dialog box kinds, implicitly numbered from zero in declaration order.
 */
namespace FirstFloor.ModernUI.App.Dialog
{
	public enum dialogBox
	{
		addRootNode,
		addSubNode,
		selectNode,
		selectNodeRN,
		renameFile,
		editEntire,
		eidtEntireRep,
		editEntireList,
		editEntireListRep
	}
}
