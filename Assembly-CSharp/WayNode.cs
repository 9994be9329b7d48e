/*
 * A named point held by a Way, with a position local to the way's transform; nodes sort by name,
 * and renaming a node also renames the matching endpoints of that way's paths, since paths refer
 * to nodes only by name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WayNode : System.IComparable {
	
	public bool ShowNode = false;

	[SerializeField]
	private string name;
	[SerializeField]
	private Vector3 position;
	[SerializeField]
	private Way way;

	public WayNode() : this("unnamed") { }
	public WayNode(string name) : this(name, Vector3.zero) { }
	public WayNode(string name, Vector3 position) {
		this.name = name;
		this.position = position;
	}

	int System.IComparable.CompareTo(object obj) {
		WayNode node = obj as WayNode;
		return this.Name.CompareTo (node.Name);
	}

	public string Name {
		get {
			return name;
		}
		set {
				// --- change pathes about me ---
			if(this.Way != null) {
				// Both lookups use the old Name, so paths are updated before name is assigned; a
				// node with no Way only changes its own name.
				List<WayPath> list = null;

				list = this.Way.PathsAfterNode(Name);
				foreach(WayPath path in list) {		// change start
					path.StartNode = value;
				}

				list = this.Way.PathsBeforeNode(Name);
				foreach(WayPath path in list) {		// change end
					path.EndNode = value;
				}
			}
			// --- end change pathes ---

			name = value;
		}
	}
	public Vector3 Position {
		get {
			return position;
		}
		set {
			position = value;
		}
	}
	public Way Way {
		get {
			return way;
		}
		set {
			way = value;
		}
	}
}
