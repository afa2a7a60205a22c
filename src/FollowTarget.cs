/*
 * Keeps a UI object over a world-space transform. The target's position is projected through the
 * main camera's viewport into the UI camera's world space, then shifted by Dist in local space.
 * Camera-move events from GameGui are subscribed in Awake and removed in OnDestroy. Unless
 * IgnoreMove is set, the follower is hidden while the camera moves and repositioned when it stops.
 */
using UnityEngine;


public class FollowTarget : MonoBehaviour 
{
	public Vector3 Dist=Vector3.zero;
	private Transform mTarget;
	public GameObject mFollow;
	public bool IgnoreMove;

	void OnEnable()
	{
		// Re-enabling repositions at once, because the target may have moved while this object was
		// inactive.
		if(mTarget!=null)
		{
			AdjustPos();
		}
	}
	public void StartFollowTarget(Transform target,bool ignoreMove=false)
	{
		mTarget=target;
		mFollow.SetActive(true);
		this.IgnoreMove=ignoreMove;
		AdjustPos();
	}
	
	public void EndFollowTarget()
	{
		// Only stops following; mFollow stays visible where it was.
		mTarget=null;
	}
	
	void Awake()
	{
		GameApp.GameGui.OnMoveCamera+=OnMoveCamera;
	}
	
	void OnDestroy()
	{
		GameApp.GameGui.OnMoveCamera-=OnMoveCamera;
	}
	
	void OnMoveCamera(bool isMove)
	{
		// Nothing is done without a target or a follower object.
		if(mTarget==null ||  mFollow==null)
		{
			return;
		}
		
		// Does nothing when there is no player town or while a battle stage is running.
		if(GameApp.GameWorld.PlayerTown==null || GameApp.BattleSystem.CurrentStage!=null) 
		{
			return;
		}
		
		if(IgnoreMove)
		{
			mFollow.SetActive(true);
			AdjustPos();
		}else{
			// Hidden while isMove is true; shown and repositioned once it is false.
			mFollow.SetActive(!isMove);
			if(!isMove) 
			{
				AdjustPos();
			}
		}
	}
	
	private void AdjustPos()
	{
		Vector3 viewportPos=Camera.main.WorldToViewportPoint(mTarget.position);
		viewportPos = GameGui.GameUICamera.ViewportToWorldPoint(viewportPos);
		// Keeps this object's own depth so its place in the UI layering does not change.
		viewportPos.z = transform.position.z;
		this.transform.position=viewportPos;
		// Dist is applied after the world placement, as a local-space offset.
		transform.localPosition =transform.localPosition +Dist;
	}
}
