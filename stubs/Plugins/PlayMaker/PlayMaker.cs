// Stand-in for the PlayMaker asset: a state machine of actions on its owner, with events, the
// variables and the attributes the game's actions carry.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmEvent
	{
		public readonly string Name;

		public FsmEvent(string name) { Name = name; }
	}

	public class FsmString
	{
		public string Value;
	}

	public class FsmBool
	{
		public bool Value;
	}

	/// <summary>Null, or no GameObject, means the machine's owner.</summary>
	public class FsmOwnerDefault
	{
		public GameObject GameObject;
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm;
		public bool Finished;

		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnExit() { }
		public virtual void OnFixedUpdate() { }

		public void Finish()
		{
			Finished = true;
			Fsm.ActionFinished();
		}
	}

	/// <summary>States of actions; an event leaves the current state by its transition, and a state
	/// whose actions have all finished sends FINISHED.</summary>
	public class Fsm
	{
		public readonly GameObject Owner;
		readonly Dictionary<string, FsmStateAction[]> states = new Dictionary<string, FsmStateAction[]>();
		readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
		string state;

		public Fsm(GameObject owner) { Owner = owner; }

		public string ActiveStateName { get { return state; } }

		public void AddState(string name, params FsmStateAction[] actions) { states[name] = actions; }

		public void AddTransition(string from, string eventName, string to) { transitions[from + "/" + eventName] = to; }

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			return ownerDefault == null || ownerDefault.GameObject == null ? Owner : ownerDefault.GameObject;
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null) {
				Event(fsmEvent.Name);
			}
		}

		public void Event(string eventName)
		{
			string to;
			if (state != null && transitions.TryGetValue(state + "/" + eventName, out to)) {
				foreach (FsmStateAction action in states[state]) {
					action.OnExit();
				}
				Enter(to);
			}
		}

		public void Enter(string name)
		{
			state = name;
			foreach (FsmStateAction action in states[name]) {
				action.Fsm = this;
				action.Finished = false;
			}
			foreach (FsmStateAction action in states[name]) {
				action.OnEnter();
				if (state != name) {
					return;
				}
			}
			ActionFinished();
		}

		internal void ActionFinished()
		{
			if (Array.TrueForAll(states[state], a => a.Finished)) {
				Event("FINISHED");
			}
		}

		internal void FixedUpdate()
		{
			string at = state;
			foreach (FsmStateAction action in states[at]) {
				if (!action.Finished && state == at) {
					action.OnFixedUpdate();
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategory : Attribute
	{
		/// <summary>
		/// The category is dropped here; in PlayMaker it groups the action in the editor's action
		/// browser.
		/// </summary>
		public ActionCategory(string category) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class Tooltip : Attribute
	{
		public Tooltip(string text) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CheckForComponent : Attribute
	{
		public CheckForComponent(Type type) { }
	}

	public enum UIHint
	{
		Variable,
		/// <summary>
		/// Only two of PlayMaker's many UIHint values.
		/// </summary>
		Script
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : Attribute
	{
		public UIHintAttribute(UIHint hint) { }
	}
}

/// <summary>The component that runs a state machine on its object at each fixed step.</summary>
public class PlayMakerFSM : MonoBehaviour
{
	/// <summary>
	/// Fsm and StartState must be set in code before Start, which throws on a null Fsm; in
	/// PlayMaker the machine, start state included, is built in the editor.
	/// </summary>
	public HutongGames.PlayMaker.Fsm Fsm;
	public string StartState;

	void Start()
	{
		Fsm.Enter(StartState);
	}

	void FixedUpdate()
	{
		if (Fsm != null && Fsm.ActiveStateName != null) {
			Fsm.FixedUpdate();
		}
	}
}
