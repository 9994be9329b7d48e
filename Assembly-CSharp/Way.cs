/*
 * Holds a named set of nodes and of directed paths that refer to their endpoints by node name,
 * keeping the two in step: adding a node replaces any node of the same name, and removing one
 * drops every path touching it. Path queries come back highest priority first, and an enabled way
 * draws its paths as gizmos in WayColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Way : MonoBehaviour {

	[SerializeField]
	private string wayName;

	[SerializeField]
	private List<WayNode> nodes;
	[SerializeField]
	private List<WayPath> paths;

	public bool ShowNodes = true;
	public bool ShowPaths = true;

	public Color WayColor = Color.cyan;

	public Way() {
		nodes = new List<WayNode> ();
		paths = new List<WayPath> ();
	}

	// --- way name ---
	public string WayName {
		get {
			return wayName;
		}
		set {
			wayName = value;
		}
	}

	// --- node operators ---

	public void AddNode(WayNode node) {
		// Names stay unique: an existing node of that name is removed, together with its paths,
		// before the new one goes in.
		WayNode existsNode = NodeWithName (node.Name);
		if (existsNode != null) {
			this.RemoveNode(existsNode);		
		}

		nodes.Add (node);
		node.Way = this;
	}

	public void RemoveNode(WayNode node) {
		if (this.ContainNode(node)) {
			// PathsWithNode builds a new list, so the field can be changed while this loop walks
			// the copy.
			List<WayPath> paths = this.PathsWithNode(node.Name);
			foreach(WayPath path in paths) {
				this.RemovePath(path);
			}

			nodes.Remove(node);
		}
	}

	public WayNode NodeAt(int index) {
		return nodes[index];
	}

	public int NodeCount() {
		return nodes.Count;
	}

	public bool ContainNode(string name) {
		foreach (WayNode node in nodes) {
			if(node.Name == name)
				return true;
		}
		return false;
	}

	public bool ContainNode(WayNode node) {
		return nodes.Contains (node);
	}

	public WayNode NodeWithName(string name) {
		foreach (WayNode node in nodes) {
			if(node.Name == name)
				return node;
		}
		
		return null;
	}

	public WayNode[] AllNodes() {
		return nodes.ToArray();
	}

	public void SortNodes() {
		// Sorts by name through WayNode.CompareTo, then moves END (or _END) and then START (or
		// _START) to the front; B, START, A, END becomes START, END, A, B, so NodeAt(0) is the
		// start node.
		nodes.Sort ();

		WayNode endNode = this.NodeWithName ("END");
		if(endNode == null) {
			endNode = this.NodeWithName("_END");
		}

		if (endNode != null) {
			nodes.Remove(endNode);
			nodes.Insert(0, endNode);
		}

		WayNode startNode = this.NodeWithName ("START");
		if (startNode == null) {
			startNode = this.NodeWithName("_START");
		}
		
		if (startNode != null) {
			nodes.Remove(startNode);
			nodes.Insert(0, startNode);
		}
	}

	// --- path operators ---

	public void AddPath(WayPath path) {
		string startName = path.StartNode;
		string endName = path.EndNode;

		if(!ContainNode(startName) || !ContainNode(endName)) {
			// Only a warning: the path is still added.
			Debug.LogWarning(string.Format("AddPath (...) either start node({0}) or end node({1}) not exists", startName, endName));
		}

		paths.Add (path);
		path.Way = this;
	}

	public void RemovePath(WayPath path) {
		paths.Remove (path);
	}

	public WayPath PathAt(int index) {
		return paths [index];
	}

	public int PathCount() {
		return paths.Count;
	}

	/// <summary>
	/// type &gt; 0 keeps paths starting at name, type &lt; 0 paths ending there, 0 either; the
	/// result is sorted highest Priority first, so priorities 1, 5, 3 come back 5, 3, 1.
	/// </summary>
	private List<WayPath> PathsWithNode(string name, int type) {
		List<WayPath> list = new List<WayPath> ();
		
		foreach (WayPath path in paths) {
			if(type > 0 && path.StartNode == name) {
				list.Add(path);
			}
			else if(type < 0 && path.EndNode == name) {
				list.Add(path);
			}
			else if(type == 0) {
				if(path.StartNode == name || path.EndNode == name) {
					list.Add(path);
				}
			}
		}
		
		list.Sort ();
		
		return list;
	}

	public List<WayPath> PathsBeforeNode (string name) {
		return PathsWithNode (name, -1);
	}

	public List<WayPath> PathsAfterNode(string name) {
		return PathsWithNode (name, 1);
	}
	
	public List<WayPath> PathsWithNode (string name) {
		return PathsWithNode (name, 0);
	}

	// --- draw ---

	void OnDrawGizmos() {
		if (this.enabled) {
			DrawPaths();
		}
	}

	void DrawPaths() {
		foreach(WayPath path in paths) {		
			path.Draw(this.WayColor, this.transform);
		}
	}
}
