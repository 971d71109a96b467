/*
 * Turns pointer drags into camera offsets on other_Camera_Control.Instance: horizontal drags
 * change rotation and vertical drags change height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//用于调整游戏摄像机的Y轴
public class other_UI_Manage :MonoBehaviour, IDragHandler{
	
	private float Movex,Movey;
	public int MinHight=0;
	public int MaxRation=90;
	public int MinRation=-90;
	public int MaxHight=30;
	public float factor=0.15f;

    public void OnDrag(PointerEventData eventData)
    {
        // Example: factor 0.15 and delta.x 100 add 15 degrees, clamped to MinRation..MaxRation.
        Movex=other_Camera_Control.Instance.cameraRatationDiff.y+eventData.delta.x*factor;
		if(Movex<MinRation)Movex=MinRation;
		if(Movex>MaxRation)Movex=MaxRation;
		
		Movey=other_Camera_Control.Instance.cameraDiff.y+eventData.delta.y*factor;
		if(Movey<MinHight)Movey=MinHight;
		if(Movey>MaxHight)Movey=MaxHight;
		
		// Writes whole vectors, so x and z of both offsets are reset to zero.
		other_Camera_Control.Instance.cameraDiff=new Vector3(0,Movey,0);
		other_Camera_Control.Instance.cameraRatationDiff=new Vector3(0,Movex,0);
	}

}
