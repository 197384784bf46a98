// Stand-in for Spine's SkeletonAnimation: keeps the animation's name; draws nothing.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour {
	public string AnimationName;
}
