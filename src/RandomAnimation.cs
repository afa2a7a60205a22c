/*
 * At start, collects every animation state on the attached Animation component. If there is at
 * least one, it runs an endless coroutine that picks a random state, cross-fades to it and waits
 * until shortly before that clip ends before choosing again.
 */
using System.Collections;
using System.Collections.Generic;

public class RandomAnimation : UnityEngine.MonoBehaviour
{
	private UnityEngine.Animation animation;
	private List<UnityEngine.AnimationState> mClipList = new List<UnityEngine.AnimationState>();
	private UnityEngine.Random mRandom = new UnityEngine.Random();

    void Start()
    {
		animation = gameObject.GetComponent<UnityEngine.Animation> ();

        if (animation != null)
        {
			foreach (UnityEngine.AnimationState clip in animation)
            {
                mClipList.Add(clip);
            }

            if (mClipList.Count > 0)
            {
				animation.wrapMode = UnityEngine.WrapMode.Loop;
                StartCoroutine(RandomPlay());
            }
        }
    }

	private IEnumerator RandomPlay ()
	{
		while (true)
		{
			// The integer Range excludes its upper bound, so index is always a valid list
			// position; the same clip can be picked twice in a row.
			int index = UnityEngine.Random.Range (0, mClipList.Count);
			UnityEngine.AnimationState state = mClipList[index];
			
			animation.CrossFadeQueued (state.name, 0.2f, UnityEngine.QueueMode.PlayNow);
			// Waiting 0.2 s less than the clip length lets the next 0.2 s cross-fade begin before
			// the current clip finishes.
			yield return new UnityEngine.WaitForSeconds (state.length - 0.2f);
		}
	}
}
