/*
 * Shifts this object's x opposite to the Target's horizontal movement, scaled down by Scale.
 */
using UnityEngine;
/// <summary>
/// 背景图片用多个ObjOffset脚本来浮动，挂在背景对象上面
/// </summary>
public class ObjOffset : MonoBehaviour {

    public GameObject Target;

    private bool isGetObj;//获取对象标示
    private Vector3 OldPosition = Vector3.zero;//原始坐标
    private Vector3 NewPosition = Vector3.zero;//新坐标
    public float Scale = 200;//浮动范围是摄像机的 1/200

    void Start()
    {
        // Target is checked only here, so a Target assigned after Start is never followed.
        if (Target != null)
        {
            isGetObj = true;
			
			NewPosition = OldPosition = Target.transform.localPosition;
        }
    }

    void LateUpdate()
    {       
        if (!isGetObj)
        {
            return;
        }

        NewPosition = Target.transform.localPosition;

        Vector3 pos = transform.localPosition;

        // Only the change since the last frame is used; Target moving +400 with Scale 200 moves
        // this object 2 units left.
        pos.x -= (NewPosition.x - OldPosition.x) / Scale;

        transform.localPosition = pos;

        OldPosition = NewPosition;
    }
}
