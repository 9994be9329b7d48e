/*
 * RadicalRoutine polls these to learn when a yielded operation has finished or been cancelled.
 */
using UnityEngine;

public interface CoroutineReturn 
{
	bool finished{get;set;}
	bool cancel{get;set;}
}
