/*
 * After one frame, starts the GameCore when IsStop is false and stops it otherwise, then disables
 * itself.
 */
using UnityEngine;
using System.Collections;

public class StartStopGameCore : ObjBehaviour
{
    public GameCore Core;

    public bool IsStop = true;

    protected override IEnumerator Action()
    {
        yield return(0);

        if(IsStop == false)
        {
            Core.StartGame();
        }
        else
        {
            Core.StopGame();
        }

        Finish();
    }
}
