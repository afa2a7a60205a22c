/*
 * Drives a dragon model that patrols its lair's PatrolArea rectangle at a fixed depth. Initialize
 * stores the config and lair and starts the PatrolProcess coroutine, which loops over three
 * states. Idle waits 2 to 5 seconds, then NextStatusAfterIdle picks either an attack animation
 * (Intimidate) or a random target (Move). Move walks the m_destinations queue, mirroring
 * localScale.x to face the heading, and falls back to Idle once the queue is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonEntity : MonoBehaviour
{
	private ExtendFacilityTemplate m_config;

	private DragonLair m_dragonLair;

	private Animation m_cachedAnimation;

	private Transform m_cachedTransform;

	/// <summary>
	/// Depth used by every position this class builds.
	/// </summary>
	private float m_z = 85f;

	private List<Vector3> m_destinations = new List<Vector3>();

	[SerializeField]
	private float m_moveSpeed = 8f;

	private DragonEntity.PatrolStatus m_status;

	private DragonEntity.AnimationName m_animState;

	public Transform CachedTransform
	{
		get
		{
			if (null == this.m_cachedTransform)
			{
				this.m_cachedTransform = base.transform;
			}
			return this.m_cachedTransform;
		}
	}

	private void Awake()
	{
		this.m_cachedTransform = base.GetComponent<Transform>();
		this.m_cachedAnimation = base.GetComponent<Animation>();
	}

	/// <summary>
	/// GetTargetPosition reads m_dragonLair, so Initialize must have run before Start places the
	/// dragon at a random point.
	/// </summary>
	private void Start()
	{
		this.CrossFadeAnimation(DragonEntity.AnimationName.Stand);
		if (null != this.m_cachedTransform)
		{
			this.m_cachedTransform.position = this.GetTargetPosition();
		}
	}

	public void Initialize(ExtendFacilityTemplate config, DragonLair dragonLair)
	{
		this.m_config = config;
		this.m_dragonLair = dragonLair;
		this.m_moveSpeed = this.m_config.DragonSpeed;
		// Stopping first keeps a repeated Initialize from running two patrol loops at once.
		base.StopAllCoroutines();
		base.StartCoroutine("PatrolProcess");
	}

	public bool IsNeedRefreshEntity(string model)
	{
		// Compares case-insensitively, so "Dragon" against a config model "dragon" gives false.
		return !string.Equals(model, this.m_config.Model, StringComparison.OrdinalIgnoreCase);
	}

	public void MoveToDest(Vector3 dest)
	{
		// Queued points, including a pending turn-around corner, are dropped so the new target is
		// the only one.
		if (this.m_destinations.Count > 0)
		{
			this.m_destinations.Clear();
		}
		this.m_destinations.Add(dest);
		this.m_status = DragonEntity.PatrolStatus.Move;
	}

	private IEnumerator PatrolProcess()
	{
		for (;;)
		{
			switch (this.m_status)
			{
			case DragonEntity.PatrolStatus.Idle:
				this.CrossFadeAnimation(DragonEntity.AnimationName.Stand);
				yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
				this.NextStatusAfterIdle();
				break;
			case DragonEntity.PatrolStatus.Intimidate:
				// m_animState holds the Attack1 or Attack2 clip started in NextStatusAfterIdle;
				// the loop yields each frame until it stops playing.
				while (this.m_cachedAnimation.IsPlaying(this.m_animState.ToString()))
				{
					yield return null;
				}
				this.CrossFadeAnimation(DragonEntity.AnimationName.Stand);
				this.m_status = DragonEntity.PatrolStatus.Idle;
				break;
			case DragonEntity.PatrolStatus.Move:
				while (this.m_destinations.Count > 0)
				{
					Vector3 targetPos = this.m_destinations[0];
					Vector3 dir = targetPos - this.m_cachedTransform.position;
					float sqrDist = dir.sqrMagnitude;
					// Arrival radius is about 0.32 units (squared 0.1); the reached point is
					// dequeued and the next is handled on the following frame.
					if (sqrDist < 0.1f)
					{
						this.m_destinations.RemoveAt(0);
					}
					else
					{
						dir = Vector3.Normalize(dir);
						// The sign of localScale.x gives the facing; heading against it needs a
						// turn first.
						if ((dir.x < 0f && this.m_cachedTransform.localScale.x > 0f) || (dir.x > 0f && this.m_cachedTransform.localScale.x < 0f))
						{
							Vector3 turnAroundPos = this.GetTurnAroundPosition(dir.x);
							float offSqrMagnitude = (turnAroundPos - this.m_cachedTransform.position).sqrMagnitude;
							// Within about 0.45 units (squared 0.2) of the turn-around corner the
							// scale is mirrored; farther away that corner is pushed to the queue
							// front and walked to first.
							if (offSqrMagnitude < 0.2f)
							{
								Vector3 s = this.m_cachedTransform.localScale;
								s.x = -s.x;
								this.m_cachedTransform.localScale = s;
							}
							else
							{
								this.m_destinations.Insert(0, turnAroundPos);
							}
						}
						this.CrossFadeAnimation(DragonEntity.AnimationName.Run);
						this.m_cachedTransform.Translate(dir * Time.deltaTime * this.m_moveSpeed);
					}
					yield return null;
				}
				this.CrossFadeAnimation(DragonEntity.AnimationName.Stand);
				this.m_status = DragonEntity.PatrolStatus.Idle;
				break;
			}
			yield return null;
		}
	}

	private void NextStatusAfterIdle()
	{
		// RandomRange is inclusive, so this gives 1 or 2, cast to Intimidate or Move; reordering
		// PatrolStatus changes the choice.
		DragonEntity.PatrolStatus patrolStatus = (DragonEntity.PatrolStatus)this.RandomRange(1, 2);
		if (patrolStatus == DragonEntity.PatrolStatus.Intimidate)
		{
			DragonEntity.AnimationName animName = (DragonEntity.AnimationName)this.RandomRange(2, 3);
			this.CrossFadeAnimation(animName);
			this.m_status = patrolStatus;
		}
		else
		{
			this.MoveToDest(this.GetTargetPosition());
		}
	}

	private void PlayQueuedAnimation(DragonEntity.AnimationName animName, QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopAll)
	{
		this.m_animState = animName;
		string name = animName.ToString();
		this.m_cachedAnimation.PlayQueued(name, queueMode, playMode);
	}

	private void CrossFadeAnimation(DragonEntity.AnimationName animName)
	{
		this.m_animState = animName;
		string name = animName.ToString();
		this.m_cachedAnimation.CrossFade(name);
	}

	/// <summary>
	/// Unity's integer Random.Range excludes its max, so max + 1 makes the range inclusive.
	/// </summary>
	private int RandomRange(int min, int max)
	{
		if (min == max)
		{
			return min;
		}
		return UnityEngine.Random.Range(min, max + 1);
	}

	private Vector3 GetTurnAroundPosition(float x_dir)
	{
		if (x_dir < 0f)
		{
			return new Vector3(this.m_dragonLair.PatrolArea.z, this.m_dragonLair.PatrolArea.w, this.m_z);
		}
		return new Vector3(this.m_dragonLair.PatrolArea.x, this.m_dragonLair.PatrolArea.y, this.m_z);
	}

	private Vector3 GetTargetPosition()
	{
		// PatrolArea holds two corners, (x, y) and (z, w); each axis is sampled between them.
		return new Vector3(UnityEngine.Random.Range(this.m_dragonLair.PatrolArea.x, this.m_dragonLair.PatrolArea.z), UnityEngine.Random.Range(this.m_dragonLair.PatrolArea.y, this.m_dragonLair.PatrolArea.w), this.m_z);
	}

	internal enum PatrolStatus
	{
		Idle,
		Intimidate,
		Move
	}

	/// <summary>
	/// Member names double as animation clip names through ToString, and their order backs the
	/// integer casts in NextStatusAfterIdle.
	/// </summary>
	internal enum AnimationName
	{
		Run,
		Stand,
		Attack1,
		Attack2
	}
}
