// Stand-in for SpriteStudio's Script_SpriteStudio_Root: it remembers the animation playing; nothing is drawn.
using UnityEngine;

public class Script_SpriteStudio_Root : MonoBehaviour
{
	public int animationIndex { get; private set; } = -1;
	public int animationTimes { get; private set; }

	/// <summary>times 0 loops for ever.</summary>
	public void AnimationPlay(int index, int times = 0)
	{
		animationIndex = index;
		animationTimes = times;
	}
}
