/*
 * Snaps the owner to the WayController's current node, converting the node's way-local position to
 * world space through the current way's transform, then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("WayPoint")]
	[Tooltip("Reset position to start node.")]
	public class ResetAction : FsmStateAction	
	{   
		[RequiredField]
		[CheckForComponent(typeof(WayController))]
		public FsmOwnerDefault gameObject;
		
		public override void Reset()
		{
			gameObject = null;
		}
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			WayController controller = go.GetComponent<WayController>();
			// Needs a way and node already chosen on the controller, for example by NextWay.
			Transform wayTransform = controller.GetCurrentWayTransform();
			Vector3 newPos = wayTransform.TransformPoint(controller.GetCurrentNode().Position);
			go.transform.position = newPos;
			Finish();
		}
	}
}
