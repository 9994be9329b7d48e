/*
 * A directed edge from the node named StartNode to the one named EndNode, with a movement Type, a
 * Priority and an optional Condition and Action; paths sort highest priority first, Test decides
 * whether the path can be taken, and Draw renders it in the editor through its owning Way.
 */
using UnityEngine;

[System.Serializable]
public class WayPath : System.IComparable {

	public bool ShowPath = false;

	public string StartNode;
	public string EndNode;
	public WayPathType Type = WayPathType.Run;
	public int Priority = 0;

	public Action Condition;
	public Action Action;

	public Way Way;

	public WayPath() : this(null, null) { }
	public WayPath(string start, string end) : this(start, end, WayPathType.Run) { }
	public WayPath(string start, string end, WayPathType type) : this(start, end, type, 0) { }
	public WayPath(string start, string end, int priority) : this(start, end, WayPathType.Run, priority) { }
	public WayPath(string start, string end, WayPathType type, int priority) : this(start, end, type, priority, null, null) { }
	public WayPath(string start, string end, Action condition) : this(start, end, condition, null) { }
	public WayPath(string start, string end, Action condition, Action action) : this(start, end, WayPathType.Run, 0, condition, action) { }
	public WayPath(string start, string end, WayPathType type, int priority, Action condition, Action action) {
		StartNode = start;
		EndNode = end;
		Type = type;
		Priority = priority;
		Condition = condition;
		Action = action;
	}

	int System.IComparable.CompareTo (object obj) {
		WayPath path = obj as WayPath;
		// Reversed subtraction puts the larger Priority first.
		return path.Priority - this.Priority;
	}

	public bool Test(object caller, Context context) {
		// No condition means the path always passes and Action is not run.
		if (Condition == null)
			return true;
		else {
			if(Condition.Execute(caller, context)) {
				if(this.Action != null)
					this.Action.Execute(caller, context);
				return true;
			}
			return false;
		}
	}

	public void Draw(Color color, Transform parentTransform) {
		Gizmos.color = color;
		
		// Endpoints are resolved by name through Way, which Way.AddPath assigns.
		WayNode startNode = this.Way.NodeWithName (StartNode);
		WayNode endNode = this.Way.NodeWithName (EndNode);
		
		// Run and Climb draw straight, Jump draws an arc, and any other type draws nothing.
		switch (Type) {
		case WayPathType.Run:
		case WayPathType.Climb:
			this.DrawLine(parentTransform.TransformPoint(startNode.Position), parentTransform.TransformPoint(endNode.Position));
			break;
		case WayPathType.Jump:
			this.DrawParabola(startNode.Position, endNode.Position, parentTransform);
			break;
		}
	}

	private void DrawLine(Vector3 start, Vector3 end) {
		Gizmos.DrawLine (start, end);
	}
	
	private void DrawParabola(Vector3 start, Vector3 end, Transform parentTransform) {
		float height;
		// Arc height in the way's local units: 120 for a rise or drop under 200, else 60, plus the
		// full drop when the end is lower; start y 0 and end y -300 give 60 + 300 = 360.
		if(Mathf.Abs(end.y - start.y) < 200) {
			height = 120;
		} else {
			height = 60;
		}

		if (end.y < start.y) {
			height += start.y - end.y;
		}

		start = parentTransform.TransformPoint (start);
		end = parentTransform.TransformPoint (end);
		// Endpoints go to world space and the height follows the way's world Y scale, so the arc
		// matches the drawn size.
		height *= parentTransform.lossyScale.y;
		// 计算抛物线开口向下时的顶点坐标和a值
		Vector3 vertex;
		float a;
		MathHelper.CalculateParabolicVerAndA (start, end, height, out vertex, out a);
		// 画出抛物线小人的影子
		MathHelper.DrawParabolicGizmos(start, end, vertex, a, 100);
	}
}
