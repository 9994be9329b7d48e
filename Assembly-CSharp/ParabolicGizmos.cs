/*
 * Draws an editor gizmo arc from this object to Target whose height is Height times the world Y
 * scale; count goes to the drawing helper, and no Target means nothing is drawn.
 */
using UnityEngine;
public class ParabolicGizmos : MonoBehaviour {

    public GameObject Target;
    public int count = 100;
    public float Height = 100;

    void OnDrawGizmos() {

        if (Target == null) {
            return;
        }

        Vector3 vertex;
        float a;
        // 计算抛物线开口向下时的顶点坐标和a值
        MathHelper.CalculateParabolicVerAndA(this.transform.position, Target.transform.position, Height * transform.lossyScale.y, out vertex, out a);
        // 画出抛物线小人的影子
        MathHelper.DrawParabolicGizmos(this.transform.position,Target.transform.position, vertex, a, count);
    }


}
