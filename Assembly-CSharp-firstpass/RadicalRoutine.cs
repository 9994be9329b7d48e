/*
 * Runs a nested iterator and suspends it while any CoroutineReturn it yields is pending, checking
 * that object's cancel and finished once per end of frame. Values of other types are passed
 * through for Unity to handle. Run returns the wrapping iterator directly. Create keeps it in
 * Enumerator so the caller can also subscribe to Cancelled and Finished, which fire after the loop
 * ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class RadicalRoutine 
	: CoroutineReturn {
	
	private bool isFinish = false;
	private bool isCancel = false;

	public event Action Cancelled;
	public event Action Finished;

	private IEnumerator enumerator;

	private RadicalRoutine() { }

	public static IEnumerator Run(IEnumerator extendedCoRoutine)
	{
		return new RadicalRoutine ().Execute (extendedCoRoutine);
	}

	public static RadicalRoutine Create(IEnumerator extendedCoRoutine)
	{
		RadicalRoutine r = new RadicalRoutine ();
		r.enumerator = r.Execute (extendedCoRoutine);
		return r;
	}

	private IEnumerator Execute(IEnumerator extendedCoRoutine)
	{
		while (!isCancel && 
		       extendedCoRoutine != null && 
		       (isFinish = !extendedCoRoutine.MoveNext())==false) 
		{
			var current = extendedCoRoutine.Current;
			CoroutineReturn cr = current as CoroutineReturn;
			if(cr != null) {
				// check for cancel
				if(cr.cancel) {
					isCancel = true;
					break;
				}
				while(!cr.finished) {
					// check for cancel inside an extended type
					if(cr.cancel) {
						isCancel = true;
						// This break leaves only the inner loop, and the outer condition then
						// stops on isCancel.
						break;
					}
					yield return new WaitForEndOfFrame();
				}
			} else{
				yield return current;
			}
		}
		
		if(isCancel && Cancelled != null) 
		{
			Cancelled ();
		}
		if(isFinish && Finished != null) 
		{
			Finished ();
		}
	}

	public bool finished
	{
		get
		{
			return isFinish;
		}
		set
		{
			isFinish = value;
		}
	}
	
	public bool cancel
	{
		get
		{
			return isCancel;
		}
		set
		{
			isCancel = value;
		}
	}
	
	public IEnumerator Enumerator
	{
		get
		{
			return enumerator;
		}
	}
}
