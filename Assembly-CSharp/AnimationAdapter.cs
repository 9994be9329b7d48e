/*
 * On start, multiplies the tk2dAnimatedSprite's scale by the AnimationScale asset for the current
 * platform.
 */
using UnityEngine;

public class AnimationAdapter : MonoBehaviour
{ 
	public enum PlatformType
    {
		iPad,
		iPhone,
		Android
	}
	
	public static PlatformType platform = PlatformType.iPad;
	
	public AnimationScale iPadScale,iPhoneScale,AndroidScale;
	
	void Start()
	{
		// platform is static, so this write is shared by every instance before the switch reads
		// it.
		platform = PlatformType.Android;
		
		Debug.Log("Platform: " + platform.ToString());
		
		if(transform.GetComponent<tk2dAnimatedSprite>() != null)
		{
			tk2dAnimatedSprite animator= transform.GetComponent<tk2dAnimatedSprite>();
			
			switch(platform)
            {
				case PlatformType.iPad:	
				// Multiplying keeps the sprite's own scale; a scale of 2 with an asset scale of
				// 0.5 gives 1.
				animator.scale *= iPadScale.scale;
				break;
				
				case PlatformType.iPhone:
				animator.scale *= iPhoneScale.scale;		
				break;
				
				case PlatformType.Android:
				animator.scale *= AndroidScale.scale;
				break;
			} 
		}
	}
}
