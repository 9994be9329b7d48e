/*
 * Trigger that waits Delay seconds, then unpauses each target that has a tk2dAnimatedSprite and
 * plays AnimationName on it.
 */
using UnityEngine;
using System.Collections;

public class AnimationTriger : AbstractTrigger
{
    public string AnimationName;

    public float  Delay;

    protected override void Action(Collider other)
    {
        // The wait runs in a coroutine, so OnTriggerEnter returns at once and later entries can
        // start overlapping waits.
        StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(Delay);

        foreach (GameObject target in Targets)
        {
            if (target != null && target.GetComponent<tk2dAnimatedSprite>() != null)
            {
                tk2dAnimatedSprite animation = target.GetComponent<tk2dAnimatedSprite>();
                animation.Paused = false;
                animation.Play(AnimationName);
            }
        }
    }
}
