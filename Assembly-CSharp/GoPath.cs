/*
 * Base for the path movers: Start caches the required SpeedLevel and WayController from the same
 * GameObject, and the fields hold the progress state subclasses share.
 */
using UnityEngine;

[RequireComponent(typeof(SpeedLevel))]
[RequireComponent(typeof(WayController))]
public class GoPath : MonoBehaviour
{
    private void Start()
    {
        this.speedLevel = base.GetComponent<SpeedLevel>();
        this.wayCtrl = base.GetComponent<WayController>();
    }

    protected SpeedLevel speedLevel;

    protected WayController wayCtrl;

    protected HutongGames.PlayMaker.Fsm Fsm;

    protected float passing;

    protected float duration;

    protected Vector3 startPosition = Vector3.zero;

    protected Vector3 endPosition = Vector3.zero;
}
