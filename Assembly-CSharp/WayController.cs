/*
 * Walks an object through a sequence of Ways: index is a cursor into Ways, NextWay moves to the
 * next way at its first node, NextPath picks a passing path out of the current node, and
 * SetCurrentPathDone moves to that path's end node. SetNextWayAndNode queues a jump that the next
 * NextWay or NextPath applies first, and LockWay freezes all of this.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayController : MonoBehaviour {

	public Way[] Ways;

	private int index;
	private Way currentWay;
	private WayNode currentNode;
	private WayPath currentPath;

	private bool lockWay = false;

	private bool isSpecifyNext = false;
	private Way nextWay;
	private WayNode nextNode;

	// Use this for initialization
	void Start () {
		this.index = 0;
	}

	private Way GetNextWay() {
		// Null entries are skipped, and index ends past the returned slot.
		while (index < Ways.Length && Ways [index] == null) {
			index++;		
		}

		if (index < Ways.Length) {
			return Ways[index ++];
		}
		return null;
	}

	private void SwitchSpecifyWayAndNode() {
		isSpecifyNext = false;
		currentWay = nextWay;
		currentNode = nextNode;
		currentPath = null;
		nextWay = null;
		nextNode = null;
	}

	public void LockWay(bool isLock) {
		this.lockWay = isLock;
	}

	public void ResetIndex() {
		this.index = 0;
	}

	public bool NextWay() {
		if(this.lockWay)
			return true;

		if (isSpecifyNext) {
			SwitchSpecifyWayAndNode();
			// Success only needs both queued values to be non-null.
			return this.currentWay != null && this.currentNode != null;
		}

		currentWay = GetNextWay ();

		if(currentWay != null && currentWay.NodeCount() > 0) {
			currentNode = currentWay.NodeAt(0);
			currentPath = null;
			return true;
		} else {
			// A way with no nodes ends selection with false, yet index has moved past it, so the
			// next call tries the following entry.
			currentWay = null;
			currentNode = null;
			currentPath = null;
			return false;
		}
	}

	public bool NextPath() {
		if(this.lockWay)
			return true;

		if (isSpecifyNext) {
			SwitchSpecifyWayAndNode();
		}

		if (currentWay != null && currentNode != null) {
			List<WayPath> paths = currentWay.PathsAfterNode(currentNode.Name);
			foreach(WayPath path in paths) {
				// Test may run the path's Action, so finding a path has side effects; paths whose
				// condition fails are skipped in priority order.
				if(path.Test(this, null)) {
					currentPath = path;
					return true;
				}
			}
		}
		
		return false;
	}

	public Transform GetCurrentWayTransform() {
		return currentWay != null ? currentWay.transform : null;
	}

	public Way GetCurrentWay() {
		return currentWay;	
	}

	public WayNode GetCurrentNode() {
		return currentNode;
	}

	public WayPath GetCurrentPath() {
		return currentPath;
	}

	public void SetCurrentPathDone() {
		WayNode node = currentWay.NodeWithName(currentPath.EndNode);
		currentNode = node;
		currentPath = null;
	}

	public void SetNextWayAndNode(Way way, WayNode node, bool isFinal) {
		if (this.lockWay)
			return;

		if (isFinal) {
			// Pushes the cursor to the end so that, after the queued way, NextWay returns false.
			this.index = Ways.Length;		
		}

		isSpecifyNext = true;
		nextWay = way;
		nextNode = node;

		if(way.NodeWithName(node.Name) != node) {
			Debug.LogWarning("Is node in way?");
		}
	}
}
