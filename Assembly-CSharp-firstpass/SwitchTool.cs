/*
 * Holds the Result codes Success, Fail and Cancel as 0, 1 and 2.
 */
using UnityEngine;
public class SwitchTool : MonoBehaviour
{
	public enum Result : int
	{
		Success = 0,
		Fail = 1,
		Cancel = 2
	}
}
