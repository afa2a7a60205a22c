/*
 * Sets up a legacy Animation component and handles one-string callbacks of the shape Unity
 * animation events use. Start applies WrapMode and Speed to every clip and sets the noise odds.
 * The AnimFocus, AnimAudio and AnimEffect callbacks forward a "Type=name" message to OnAnimEvent,
 * tagged with the dominant playing state. The other callbacks spawn effects, sounds, camera shake
 * and random monster noises at this object. Most battle effects run only while BattleExpand
 * reports optimization on. With ExecuteInEditMode, Start also runs in the editor.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animation))]
[ExecuteInEditMode]
public class AnimationController : MonoBehaviour
{
	public AnimationController()
	{
	}

	/// <summary>
	/// Picks the playing, enabled state with the highest weight, or null if none is playing. The
	/// start value of -1 lets a state with weight 0 still be chosen.
	/// </summary>
	public AnimationState CurrentAnimation
	{
		get
		{
			AnimationState result = null;
			float maxWeight = -1f;
			foreach (object obj in this.animation)
			{
				AnimationState animationState = (AnimationState)obj;
				if (this.animation.IsPlaying(animationState.name) && animationState.enabled && animationState.weight > maxWeight)
				{
					maxWeight = animationState.weight;
					result = animationState;
				}
			}
			return result;
		}
	}

	private void Start()
	{
		// Every use of animation below depends on Start having filled it first.
		this.animation = base.GetComponent<Animation>();
		this.animation.wrapMode = this.WrapMode;
		foreach (object obj in this.animation)
		{
			AnimationState animationState = (AnimationState)obj;
			animationState.speed = this.Speed;
		}
		// These are percentages checked against a roll of 0 to 99. At 20, rolls 0 to 19 pass, so
		// about one attack in five makes a noise; 60 means a 60% chance on death.
		this.noiseProbability = 20;
		this.deathProbability = 60;
	}

	private void AnimEvent(string message)
	{
		// Events are dropped when nothing is playing or no handler is attached.
		AnimationState currentAnimation = this.CurrentAnimation;
		if (currentAnimation != null && this.OnAnimEvent != null)
		{
			this.OnAnimEvent(currentAnimation, message);
		}
	}

	private void AnimFocus(string focusName)
	{
		// The enum name comes first, so AnimAudio("hit") sends "AnimAudio=hit".
		this.AnimEvent(AnimationController.AnimEventType.AnimFocus.ToString() + "=" + focusName);
	}

	private void AnimAudio(string audioName)
	{
		this.AnimEvent(AnimationController.AnimEventType.AnimAudio.ToString() + "=" + audioName);
	}

	private void AnimEffect(string effectName)
	{
		this.AnimEvent(AnimationController.AnimEventType.AnimEffect.ToString() + "=" + effectName);
	}

	private void PlayAudioSound(string SoundName)
	{
		// The SoundPlayer is created on first use, and only its own AudioClip is played, if one is
		// set.
		if (base.GetComponent<SoundPlayer>() == null)
		{
			base.gameObject.AddComponent<SoundPlayer>();
		}
		SoundPlayer component = base.gameObject.GetComponent<SoundPlayer>();
		if (component.AudioClip != null)
		{
			component.PlaySound(component.AudioClip);
		}
	}

	private void PlayAnimationAtPoint(string animation)
	{
		if (BattleExpand.Instance.IsOptimization)
		{
			Vector3 position = base.gameObject.transform.position;
			BattleUnit component = base.gameObject.GetComponent<BattleUnit>();
			if (component != null)
			{
				// The knife-light effect needs a BattleUnit. It is parented to this object with
				// unit local scale, so it moves with the unit.
				GameObject gameObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterKnifeLight, animation, position, component);
				if (gameObject != null)
				{
					gameObject.transform.parent = base.gameObject.transform;
					gameObject.transform.localScale = Vector3.one;
				}
			}
		}
	}

	private void PlaySkillAnimatin(string animation)
	{
		Vector3 position = base.gameObject.transform.position;
		GameObject gameObject = EffectControl.Instance.CreatNormalEffect(animation, position, true);
		if (base.GetComponent<MovementAgent>() != null)
		{
			MovementAgent.Orientation orientation = base.GetComponent<MovementAgent>().orientation;
			// When the agent faces Right, the effect is mirrored by negating its X scale.
			if (orientation == MovementAgent.Orientation.Right && gameObject != null)
			{
				gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			}
		}
	}

	private void FacilityAnimationPlay(string animation)
	{
		GameObject gameObject = GameApp.InstantiatePrefab("Effect/Prefabs", animation, false);
		gameObject.transform.parent = base.gameObject.transform;
		gameObject.transform.localPosition = Vector3.zero;
	}

	private void PlayParticleAnimation(string animation)
	{
		// The instance is kept in Particle. Shake level 4's time, range, frequency and damping are
		// copied onto an XShake added to the shake camera.
		this.Particle = GameApp.InstantiatePrefab("Effect/Prefabs", animation, false);
		ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
		XShake component = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
		component.TimeLength = ShakeInfo.GetShakeLevelInfo(4).TimeLength;
		component.ShakeRange = ShakeInfo.GetShakeLevelInfo(4).ShakeRange;
		component.Frequency = ShakeInfo.GetShakeLevelInfo(4).Frequency;
		component.Damping = ShakeInfo.GetShakeLevelInfo(4).Damping;
	}

	private void PlayAttackNoise(string animation)
	{
		// Attack noises are skipped on the Android_Tencent_China server type.
		if (BattleExpand.Instance.IsOptimization && CommonSettings.ServerType != EChannelType.Android_Tencent_China)
		{
			int roll = UnityEngine.Random.Range(0, 100);
			if (roll < this.noiseProbability)
			{
				Vector3 position = base.gameObject.transform.FindChild("HeadPoint").transform.position;
				BattleUnit component = base.gameObject.GetComponent<BattleUnit>();
				int suffixEnd = 0;
				// suffixEnd is an exclusive upper bound for Random.Range. So 13 gives suffixes 1
				// to 12, 5 gives 1 to 4 and 3 gives 1 to 2. With 1, Range(1, 1) returns 1, so
				// other names always use suffix 1.
				if (animation.Contains("clamor") || animation.Contains("Wailing"))
				{
					suffixEnd = 13;
				}
				else if (animation.Contains("noise"))
				{
					suffixEnd = 5;
				}
				else if (animation.Contains("Poppingsound") || animation.Contains("Sounded"))
				{
					suffixEnd = 3;
				}
				else
				{
					suffixEnd = 1;
				}
				int suffix = UnityEngine.Random.Range(1, suffixEnd);
				GameObject gameObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterRoar, "noise/" + animation + suffix, position, component);
			}
		}
	}

	private void PlayDeathNoise(string animation)
	{
		if (BattleExpand.Instance.IsOptimization)
		{
			int roll = UnityEngine.Random.Range(0, 100);
			if (roll < this.deathProbability)
			{
				Vector3 position = base.gameObject.transform.FindChild("HeadPoint").transform.position;
				BattleUnit component = base.gameObject.GetComponent<BattleUnit>();
				// Range(1, 10) gives suffixes 1 to 9. The effect is then parented to HeadPoint so
				// it follows the head.
				GameObject gameObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterRoar, "noise/" + animation + UnityEngine.Random.Range(1, 10), position, component);
				if (gameObject != null)
				{
					gameObject.transform.parent = base.gameObject.transform.FindChild("HeadPoint").transform;
				}
			}
		}
	}

	public AnimationController.AnimEventHandler OnAnimEvent;

	public Animation animation;

	public WrapMode WrapMode;

	public float Speed = 1f;

	public AudioClip AutoPlayClip;

	private int noiseProbability;

	private int deathProbability;

	public GameObject Particle;

	public delegate void AnimEventHandler(AnimationState anim, string message);

	public enum AnimEventType
	{
		AnimFocus,
		AnimAudio,
		AnimEffect
	}
}
