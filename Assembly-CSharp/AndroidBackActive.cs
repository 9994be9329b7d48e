/*
 * When Escape (the Android back key) is pressed, reactivates an inactive target, either on its own
 * or with its whole hierarchy.
 */
using UnityEngine;

public class AndroidBackActive : MonoBehaviour
{
    [SerializeField]
    GameObject target;

    [SerializeField]
    bool isRecursively;
 
    [SerializeField]
    bool isActive = true;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (target != null)
            {
                // Only an inactive target is touched, so an active target stays active even when
                // isActive is false.
                if (target.active == false)
                {
                    if (isRecursively)
                    {
                        target.SetActiveRecursively(isActive);
                    }
                    else
                    {
                        target.active = isActive;
                    }
                }
            }
        }
    }    
}
