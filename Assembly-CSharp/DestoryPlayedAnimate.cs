/*
 * Destroys its GameObject when its tk2dAnimatedSprite reports that a clip has completed.
 */
using UnityEngine;

public class DestoryPlayedAnimate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		tk2dAnimatedSprite sprite=GetComponent<tk2dAnimatedSprite>();
		sprite.animationCompleteDelegate+= AnimationCompleted;
	}
	
	void AnimationCompleted(tk2dAnimatedSprite sprite , int clipId)
	{
		sprite.animationCompleteDelegate-=AnimationCompleted;
		
		Destroy(gameObject);
	}
}
