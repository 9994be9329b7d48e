/*
 * Loads the named level when Escape (the Android back key) is pressed; an empty name does nothing.
 */
using UnityEngine;

public class AndroidBackLoadLevel : MonoBehaviour
{
    [SerializeField]
    string levelName = string.Empty;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (levelName.Length > 0)
            {
                Application.LoadLevel(levelName);
            }
        }
    }
}
