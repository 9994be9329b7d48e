/*
 * Asks the owner's WayController for a path out of its current node, stores whether one was found,
 * writes the chosen path's type name into pathType on success, and fires success or fail; with
 * everyFrame it repeats each fixed update instead of finishing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("WayPoint")]
	[Tooltip("Select way in a way controller.")]
	public class SelectPathAction : FsmStateAction	
	{   
		[RequiredField]
		[CheckForComponent(typeof(WayController))]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmBool isSelected;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmString pathType;
		
		public FsmEvent success;
		public FsmEvent fail;
		
		public bool everyFrame;
		
		public override void Reset()
		{
			gameObject = null;
			isSelected = null;
			pathType = null;
			success = null;
			fail = null;
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			WayController controller = Fsm.GetOwnerDefaultTarget (gameObject).GetComponent<WayController> ();
			DoSelectPath(controller);
			
			if (!everyFrame) {
				Finish ();
			}
		}
		
		public override void OnFixedUpdate()
		{
			WayController controller = Fsm.GetOwnerDefaultTarget (gameObject).GetComponent<WayController> ();
			DoSelectPath(controller);
		}

		private void DoSelectPath(WayController controller) {
			// A missing controller sets nothing and sends no event.
			if (controller) {
				isSelected.Value = controller.NextPath ();
				if (isSelected.Value) {
					// Written only on success, so a failed attempt leaves the previous type name
					// in place.
					pathType.Value = controller.GetCurrentPath().Type.ToString();
				}
				Fsm.Event(isSelected.Value ? success : fail);
			}
		}
	}
}
