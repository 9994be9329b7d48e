/*
 * Asks the owner's WayController to move to its next way, records the result in isSelected and
 * sends success or fail; with everyFrame it repeats each fixed update instead of finishing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("WayPoint")]
	[Tooltip("Select way in a way controller.")]
	public class SelectWayAction : FsmStateAction	
	{   
		[RequiredField]
		[CheckForComponent(typeof(WayController))]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmBool isSelected;
		
		public FsmEvent success;
		public FsmEvent fail;
		
		public bool everyFrame;
		
		public override void Reset()
		{
			gameObject = null;
			isSelected = null;
			success = null;
			fail = null;
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			WayController controller = Fsm.GetOwnerDefaultTarget (gameObject).GetComponent<WayController> ();
			DoSelectWay(controller);

			if (!everyFrame) {
				Finish ();
			}
		}

		public override void OnFixedUpdate()
		{
			WayController controller = Fsm.GetOwnerDefaultTarget (gameObject).GetComponent<WayController> ();
			DoSelectWay(controller);
		}

		private void DoSelectWay(WayController controller) {
			if (controller) {
				// NextWay also returns true without changing anything while the controller is
				// locked, so success here does not always mean a new way.
				isSelected.Value = controller.NextWay ();
				Fsm.Event(isSelected.Value ? success : fail);
			}
		}
	}
}
