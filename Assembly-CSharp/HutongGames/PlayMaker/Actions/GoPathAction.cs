/*
 * Looks up a component on the owner by the name in behaviour and, if it implements IGoPath, drives
 * it for the life of the state: Begin on entry, Step with the fixed timestep each physics tick,
 * and End on exit.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("WayPoint")]
	[Tooltip("Go path in a current path.")]
	public class GoPathAction : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(WayController))]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[UIHint(UIHint.Script)]
		public FsmString behaviour;
		
		[UIHint(UIHint.Variable)]
		public FsmBool isDone;

		private IGoPath doAction;
		
		public override void Reset()
		{
			gameObject = null;
			behaviour = null;
			
			isDone = null;
		}
		
		public override void OnEnter()
		{
			Component cmpt = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent(behaviour.Value);
			
			if (cmpt is IGoPath)
			{
				doAction = cmpt as IGoPath;
				doAction.Begin(this.Fsm);
			}
		}
		
		public override void OnExit()
		{
			if (doAction != null)
			{
				doAction.End(Fsm);
			}
		}
		
		public override void OnFixedUpdate()
		{
			if (doAction != null)
			{
				// Step's result is copied into isDone every tick; the action never calls Finish,
				// so the state keeps running until a transition leaves it.
				isDone.Value = doAction.Step(Time.fixedDeltaTime, Fsm);
			}
		}
	}
}
