using UnityEngine;

/// <summary>
/// Holds two candidates, Origin and Target; SelectFinalTriger sets Final to one of them.
/// </summary>
public class ChangeProp : MonoBehaviour
{
    public GameObject Origin;

    public GameObject Target;

    public GameObject Final;
}
