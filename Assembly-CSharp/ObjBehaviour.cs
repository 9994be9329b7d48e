/*
 * Enabling starts the subclass's Action coroutine; Finish disables the component so that a later
 * enable runs it again.
 */
using UnityEngine;
using System.Collections;

public abstract class ObjBehaviour : MonoBehaviour
{
    protected abstract IEnumerator Action();

    void OnEnable()
    {
        StartCoroutine(Action());
    }

    protected void Finish()
    {
        enabled = false;
    }
}
