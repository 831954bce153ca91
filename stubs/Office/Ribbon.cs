// Stand-in for the COM shim's ribbon interfaces (CMShimLib) through which Office asks an add-in
// for its ribbon XML and passes the clicked control to its callbacks.
namespace CMShimLib
{
	public interface IRibbonExtensibility
	{
		string GetCustomUI(string RibbonID);
	}

	public interface IRibbonControl
	{
		string Id { get; }
		string Tag { get; }
	}

	public interface IRibbonUI
	{
	}
}
