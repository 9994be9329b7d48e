/*
 * A spinning prop that reacts to a cut event. When a PropEvent reports a cut, it hides its
 * renderer, spawns an enlarged cut animation whose clip depends on the cake type, plays a sound
 * and destroys itself. If its name matches Special's current special cake, it first decrements
 * Special's remaining count and shows a label for one second.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DestroyProp : PropPlayHelper
{
    public GameObject PropAnimation;
    public Special SpecialComp;   
    public AudioClip  Sound;        
    public GameObject Label;        
	public Transform  LabelSpawn;
       
    // 是否被切
    bool              isCut;

    void Update()
    {
        // Spins at 120 degrees per second about up and 180 about left, scaled by frame time so the
        // speed does not depend on frame rate.
        this.transform.Rotate(Vector3.up * Time.deltaTime * 120);
        this.transform.Rotate(Vector3.left * Time.deltaTime * 180); 
    }

    // 响应切触事件
    public void OnPutOut(PropEvent propEvent)
    {
        // Once isCut is set, further cut events are ignored. It is set in the coroutine's first
        // step, which runs inside StartCoroutine itself.
        if (!isCut && (propEvent.PropObject != null))
        {
            StartCoroutine("PutOut", propEvent);
        }
    }

    // 被切分割动画
    IEnumerator PutOut(PropEvent propEvent)
    {
        isCut = true;
       
        renderer.enabled = false;

        // Waits one frame after hiding the renderer before spawning the effect.
        yield return null;

        string PropName = PropSelector(propEvent.PropObject);
        CakeEvent CakeType = CakeSelector(PropName);

        GameObject animation = ClonePrefab(PropAnimation, propEvent.PropObjectPos);
        
        tk2dAnimatedSprite sprite = animation.GetComponent<tk2dAnimatedSprite>();

        // 放大动画
        sprite.scale *= 2;

        // 播放动画
        sprite.Play("Collide" + CakeType.CakeColor);

        PlayMusic(Sound);

        // 蛋糕被切
        if (gameObject.name == SpecialComp.SpecialCakeName)
        {
            SpecialComp.RemainCake--;

            GameObject label = Instantiate(Label, transform.position, Quaternion.identity) as GameObject;
            // The label's instantiated scale is saved before reparenting under LabelSpawn and
            // restored afterwards, and the label is lifted 100 local units.
            Vector3 scale = label.transform.localScale;
            label.transform.parent = LabelSpawn;
            Vector3 pos = label.transform.localPosition;
            pos.y += 100;
            label.transform.localPosition = pos;
            label.transform.localScale = scale;

            // The hidden prop stays alive until the label is removed one second later, and only
            // then destroys itself.
            yield return new WaitForSeconds(1);
            Destroy(label);       
        }
        
        Destroy(this.gameObject);
    }
}
