using UnityEngine;

/// <summary>
/// Script that, coupled with UIScrollView, can wrap contents by chaning the widgets' local position.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Better Grid")]
public class UIBetterGrid : MonoBehaviour
{
	/// <summary>
	/// Width or height of the child items for positioning purposes.
	/// </summary>

	public int itemSize = 138;

	/// <summary>
	/// Whether the content will be culled when it gets far enough away from the center.
	/// </summary>

	public bool cullContent = true;

	Transform mTrans;
	UIPanel mPanel;
	UIScrollView mScroll;
    /// <summary>
    /// Children are kept in sorted order, which gives each child its slot index in
    /// ResetChildPositions.
    /// </summary>
    BetterList<Transform> mChildren = new BetterList<Transform>();
	bool mHorizontal = false;

	/// <summary>
	/// Sort and wrap the content, then listen for panel movement.
	/// </summary>

	protected virtual void Start ()
	{
        SortBasedOnScrollMovement();
        WrapContent();

        if (mScroll != null)
		{
            // Culling is re-run each time the panel clip moves.
            mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
			mScroll.restrictWithinPanel = true;
		}
	}

	/// <summary>
	/// When the panel moves, children must be moved accordingly.
	/// </summary>

	protected virtual void OnMove (UIPanel panel)
	{
		WrapContent();
	}

	/// <summary>
	/// Immediately update items' ordering based on the scroll direction.
	/// </summary>

	[ContextMenu("Sort Based on Scroll Movement")]
	public void SortBasedOnScrollMovement ()
	{
		if (!CacheScrollView()) return;

        mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i) 
			mChildren.Add(mTrans.GetChild(i));

        if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
        else mChildren.Sort(UIGrid.SortVertical);

        ResetChildPositions();
	}

	/// <summary>
	/// Immediately update items' ordering.
	/// </summary>

	[ContextMenu("Sort Alphabetically")]
	public void SortAlphabetically ()
	{
		if (!CacheScrollView()) return;
        mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i) 
			mChildren.Add(mTrans.GetChild(i));
		mChildren.Sort(UIGrid.SortByName);
		ResetChildPositions();
	}

	/// <summary>
	/// Cache the scroll view and return 'false' if the scroll view is not found.
	/// </summary>

	protected bool CacheScrollView ()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel.GetComponent<UIScrollView>();

		// Only a purely horizontal or purely vertical scroll view is supported; any other movement
		// returns false.
		if (mScroll == null) return false;
		if (mScroll.movement == UIScrollView.Movement.Horizontal)
		{
			mHorizontal = true;
		}
		else if (mScroll.movement == UIScrollView.Movement.Vertical)
		{
			mHorizontal = false;
		}
		else return false;
		return true;
	}

	/// <summary>
	/// Position items appropriately.
	/// </summary>

	void ResetChildPositions ()
	{
		for (int i = 0; i < mChildren.size; ++i)
		{
			Transform t = mChildren[i];
			// Horizontal items step right by itemSize; vertical items step down, for example the
			// third item sits at y = -276 with the default size of 138.
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
		}
	}

	/// <summary>
	/// Wrap all content, repositioning all children as needed.
	/// </summary>

	public void WrapContent ()
	{
		float extents = itemSize * mChildren.size * 0.5f;
		Vector3[] corners = mPanel.worldCorners;

		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = corners[i];
			v = mTrans.InverseTransformPoint(v);
			corners[i] = v;
		}

		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

		if (mHorizontal)
		{
			// One item size of margin on each side keeps items active just past the panel edges.
			float min = corners[0].x - itemSize;
			float max = corners[2].x + itemSize;

			for (int i = 0; i < mChildren.size; ++i)
			{
				Transform t = mChildren[i];
				float distance = t.localPosition.x - center.x;

				if (cullContent)
				{
					// The panel clip offset and the grid position convert each item's position
					// into panel space before the range check.
					distance += mPanel.clipOffset.x - mTrans.localPosition.x;
                    // An item that is being pressed is never deactivated, so the press is not cut
                    // off.
                    if (!UICamera.IsPressed(t.gameObject))
                        NGUITools.SetActive(t.gameObject, distance > min && distance < max, false);
				}
			}
		}
		else
		{
			float min = corners[0].y - itemSize;
			float max = corners[2].y + itemSize;

			for (int i = 0; i < mChildren.size; ++i)
			{
				Transform t = mChildren[i];

				float distance = t.localPosition.y - center.y;

				if (cullContent)
				{
					distance += mPanel.clipOffset.y - mTrans.localPosition.y;
                    if (!UICamera.IsPressed(t.gameObject))
                        NGUITools.SetActive(t.gameObject, distance > min && distance < max, false);
				}
			}
		}
	}

	/// <summary>
	/// Empty hook that derived classes may override.
	/// </summary>

	protected virtual void UpdateItem (Transform item, int index) { }
}
