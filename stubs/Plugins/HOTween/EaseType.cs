// Stand-in for HOTween's EaseType: the ease names the game passes to Graph Maker animations.
namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInElastic, EaseOutElastic, EaseInBounce, EaseOutBounce }
}
