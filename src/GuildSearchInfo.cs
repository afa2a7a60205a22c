/*
 * Drives the guild search panel, which shows either typed search results or a recommended list,
 * each in its own table. OpenGuildSearch picks the mode and clears old search rows. In recommend
 * mode it also asks GuildSystem for guilds with an empty query. Results arrive through
 * SearchCallBack or RecommendCallBack, which clone a hidden template row for each guild. A search
 * click disables the button, and Update enables it again after five seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildSearchInfo : MonoBehaviour
{
    public UIToggle ToggleSearch;
    public UIToggle ToggleRecommend;
    public GameObject ObjSearch;
    public UIInput LabelSearchValue;
    public UIButton ButtonSearch;
    public UITable TableSearchGuild;
    public GuildSearchIcon GuildSearchIconModel;

    public GameObject ObjRecommend;
    public UITable TableRecommendGuild;
    public GuildSearchIcon GuildRecommendIconModel;
    /// <summary>
    /// This flag and SearchTimeLeft form the search cooldown: it is false while waiting, and Update
    /// counts the seconds down.
    /// </summary>
    private bool mIsCanSearch = true;
    private float SearchTimeLeft = 5;

    private List<GuildSearchIcon> mSearchIcon = new List<GuildSearchIcon>();
    private List<GuildSearchIcon> mRecommendIcon = new List<GuildSearchIcon>();
	// Use this for initialization
	void Start ()
    {
        ButtonSearch.onClick.Add(new EventDelegate(OnclickSearch));
        // The templates stay hidden and serve only as sources for cloning; each clone is
        // activated.
        GuildSearchIconModel.gameObject.SetActive(false);
        GuildRecommendIconModel.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	    if(!mIsCanSearch)
        {
            // The frame time is subtracted first and then tested. E.g. 0.02 left and a 0.03 frame
            // gives -0.01, which ends the cooldown; the timer is reset to 5 without carrying the
            // overshoot.
            if((SearchTimeLeft -= Time.deltaTime) <= 0)
            {
                SearchTimeLeft = 5.0f;
                mIsCanSearch = true;
                ButtonSearch.enabled = true;
                ButtonSearch.GetComponent<Collider>().enabled = true;
            }
        }
	}

    void OnDisable ()
    {
    }

    public void OpenGuildSearch(bool isSearch)
    {
        gameObject.SetActive(true);
        ObjSearch.SetActive(isSearch);
        ObjRecommend.SetActive(!isSearch);
        LabelSearchValue.value = string.Empty;
        // Only search rows are destroyed here; recommend rows stay until the next
        // RecommendCallBack replaces them.
        foreach (GuildSearchIcon iter in mSearchIcon)
        {
            // Detaching before Destroy takes the row out of the table at once, because Destroy
            // only takes effect at the end of the frame.
            iter.transform.parent = null;
            Destroy(iter.gameObject);
        }
        mSearchIcon.Clear();
        if (!isSearch)
        {
            ToggleSearch.Set(false);
            ToggleRecommend.Set(true);
            GameApp.GuildSystem.SearchGuild(RecommendCallBack, string.Empty);
        }
        else
        {
            ToggleSearch.Set(true);
            ToggleRecommend.Set(false);
        }
        ToggleRecommend.gameObject.SetActive(!isSearch);
    }

    private void OnclickSearch()
    {
        if(mIsCanSearch)
        {
            GameApp.GuildSystem.SearchGuild(SearchCallBack, LabelSearchValue.value);
            mIsCanSearch = false;
            ButtonSearch.enabled = false;
            ButtonSearch.GetComponent<Collider>().enabled = false;
        }
    }

    private void SearchCallBack(List<GuildBase> values)
    {
        // A null result leaves the current rows as they are. The cooldown still runs, since it
        // started on the click.
        if(values == null)
        {
            return;
        }
        foreach (GuildSearchIcon iter in mSearchIcon)
        {
            iter.transform.parent = null;
            Destroy(iter.gameObject);
        }
        mSearchIcon.Clear();
        foreach (GuildBase iter in values)
        {
            GuildSearchIcon icon = Instantiate<GuildSearchIcon>(GuildSearchIconModel, GuildSearchIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = GuildSearchIconModel.transform.parent;
            icon.transform.localScale = GuildSearchIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.InitInfo(iter);
            mSearchIcon.Add(icon);
        }
        TableSearchGuild.Reposition();
        // Zeroing the scroll panel's position and clip offset returns the view to its origin for
        // the new list.
        TableSearchGuild.transform.parent.localPosition = new Vector3(0, 0, 0);
        TableSearchGuild.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
    }

    private void RecommendCallBack(List<GuildBase> values)
    {
        if(values == null)
        {
            return;
        }
        foreach (GuildSearchIcon iter in mRecommendIcon)
        {
            iter.transform.parent = null;
            Destroy(iter.gameObject);
        }
        mRecommendIcon.Clear();
        foreach (GuildBase iter in values)
        {
            GuildSearchIcon icon = Instantiate<GuildSearchIcon>(GuildRecommendIconModel, GuildRecommendIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = GuildRecommendIconModel.transform.parent;
            icon.transform.localScale = GuildRecommendIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.InitInfo(iter);
            mRecommendIcon.Add(icon);
        }
        TableRecommendGuild.Reposition();
    }
}
