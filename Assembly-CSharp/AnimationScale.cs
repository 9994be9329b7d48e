/*
 * Asset holding one scale multiplier; the default 1 leaves a sprite unchanged.
 */
using UnityEngine;

public class AnimationScale : ScriptableObject 
{
	public float scale = 1f;
}
