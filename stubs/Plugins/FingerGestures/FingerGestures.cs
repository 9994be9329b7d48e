// Stand-in for the FingerGestures asset: its finger events, raised by the host that plays the fingers.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerStationaryEventHandler(int fingerIndex, Vector2 fingerPos, float elapsedTime);

	public static event FingerMoveEventHandler OnFingerMove;
	public static event FingerStationaryEventHandler OnFingerStationary;

	/// <summary>Stand-in only: a finger moved to that screen position.</summary>
	public static void Move(int fingerIndex, Vector2 fingerPos)
	{
		if (OnFingerMove != null) {
			OnFingerMove(fingerIndex, fingerPos);
		}
	}
}
