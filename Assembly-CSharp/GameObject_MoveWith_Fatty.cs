/*
 * Moves FittyGirl_Portrait_Gobj along a circular arc through Left_Point, Vertex and Right_Point as
 * FattyGirl moves in x toward EndTrigger, and drives two fill bars from the same progress. Start
 * builds the circle. LateUpdate finds FattyGirl and records its start, then maps its progress on
 * later frames.
 */
using UnityEngine;

public class GameObject_MoveWith_Fatty : MonoBehaviour {
	
	public GameObject Obj_Moved;//根据胖妹而运动的那个物体
	
	public GameObject FattyG;//胖妹
	
	public Vector3    Left_Point;
	public Vector3    Right_Point;
	
	public Vector3    Vertex;
	
	private float r;
	
	private Vector3 origin  =new Vector3();
	private Vector3 Start_Point =new Vector3();
	private Vector3 End_Point   =new Vector3();
	private Vector3 FattyG_point=new Vector3();
	
	
	private float NewProportion=0;
	private float OldProportion=0;
	
	private float Total_len=0f;
	private Vector3 temp=new Vector3();
	
	private UIFilledSprite Stand_Light_UiFill;
	private UIFilledSprite Stand_Dark_UiFill ;
	
	private float d_value=0.04f;//尾部光线长度匹配偏差值
	
	// Use this for initialization
	void Start () {
		
		NewProportion=OldProportion=0f;
		Obj_Moved=GameObject.Find("FittyGirl_Portrait_Gobj");
		End_Point =GameObject.Find("EndTrigger").transform.localPosition;
		
		End_Point.x-=200;
		
		Stand_Light_UiFill=GameObject.Find("Light_Stand_Bright_Gobj").GetComponent<UIFilledSprite>();
		Stand_Dark_UiFill =GameObject.Find("Light_StandBar_Mask").GetComponent<UIFilledSprite>();
			
			
		// This is the radius (h² + w²) / 2h, with h the height of Vertex above Left_Point and w
		// half the chord; Right_Point.y isn't read. For Left (0,0), Right (200,0) and Vertex
		// (100,50), r = 12500 / 100 = 125 and the centre is (100, -75).
		r=((Vertex.y-Left_Point.y)*(Vertex.y-Left_Point.y)+(Right_Point.x-Left_Point.x)*(Right_Point.x-Left_Point.x)/4f)/(2f*Mathf.Abs(Vertex.y-Left_Point.y));
		
		origin.x=Vertex.x;
		origin.y=Vertex.y-r;
		origin.z=Vertex.z;
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
	
		if(FattyG==null)
		{
			
			if(GameObject.Find("FattyGirl")==null)
			{
				return;
			}
			
			FattyG=GameObject.Find("FattyGirl");
			
			if(FattyG!=null)
			{
				// The frame FattyGirl is found only records its start position; movement begins on
				// the next frame.
				Start_Point=FattyG.transform.localPosition;
				Total_len  =End_Point.x-Start_Point.x;
			}
			
		}
		else
		{
			if(FattyG!=null)
			{
				FattyG_point        =FattyG.transform.localPosition;
				NewProportion       =(FattyG_point.x-Start_Point.x)/Total_len;
				
				// Progress 0 maps to Left_Point.x and 1 to Right_Point.x. y comes from the upper
				// half of the circle, so in the example progress 0.5 gives (100, 50).
				temp.x=Left_Point.x+Mathf.Abs(Right_Point.x-Left_Point.x)*NewProportion;
				
				temp.y=Mathf.Sqrt(r*r-(temp.x-origin.x)*(temp.x-origin.x))+origin.y;
				temp.z=Obj_Moved.transform.localPosition.z;
				
				Obj_Moved.transform.localPosition=temp;
				
				
				// Below 0.4, the light bar grows by each frame's change in progress. From 0.4 on,
				// it equals progress minus d_value, so progress 0.5 gives 0.46 light and 0.54
				// dark.
				if(Stand_Light_UiFill.fillAmount<0.4)
				{
					Stand_Light_UiFill.fillAmount+=(NewProportion-OldProportion);
					Stand_Dark_UiFill.fillAmount=1f-Stand_Light_UiFill.fillAmount;
				}
				else
				{
					Stand_Light_UiFill.fillAmount = NewProportion-d_value;
					Stand_Dark_UiFill.fillAmount   =1f-Stand_Light_UiFill.fillAmount;	
				}
				
				OldProportion=NewProportion;
			}
		}
	}
}
