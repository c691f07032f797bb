// Stand-in for Graph Maker's WMG_GUI_Functions: the pivot types the game passes to line graphs.
public class WMG_GUI_Functions
{
	public enum WMGpivotTypes { Bottom, Center, Top }
}
