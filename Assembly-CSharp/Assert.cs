/*
 * Editor-only checks: the Conditional attribute removes every call from non-editor builds, and a
 * failed Test logs the message and pauses the editor.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class Assert : MonoBehaviour
{
    [Conditional("UNITY_EDITOR")]
    public static void Test(bool comparison, string message)
    {
        if (!comparison)
        {
            Debug.LogError(message);
            Debug.Break();
        }
    }

    [Conditional("UNITY_EDITOR")]
    public static void Throw(string message)
    {
        Debug.LogError(message);        
    }
}
