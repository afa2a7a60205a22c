/*
 * Tracks a player's beginner progress as five flags and a three-level step, kept in the persistent
 * file Account/GA.data. The lazy Instance getter creates the object and loads that file before
 * first use. Setting a flag to true, or a step that CountNG accepts, marks the state dirty, and
 * SaveFile writes every value only while it is dirty. CountNG also reports each accepted step to
 * the server through GameApp.SendToServer.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Text;

public class GAController
{
    static GAController mInstance;

    public static GAController Instance 
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GAController();
                mInstance.LoadFile();
            }
            return mInstance;
        } 
    }

    /// <summary>
    /// True once LoadFile has parsed the saved file into a table; stays false when no table came
    /// back.
    /// </summary>
    public bool mIsCreateFile;
    /// <summary>
    /// Dirty flag: set by the flag setters and CountNG, cleared by SaveFile after writing and by
    /// LoadFile after reading.
    /// </summary>
    bool mIsChanged;
   
    bool mIsShowLogo;
    /// <summary>
    /// Setting the flag to true marks a change and saves the file, as each flag below does.
    /// </summary>
    public bool IsShowLogo
    {
        get
        {
            return mIsShowLogo;
        }
        set
        {
            mIsShowLogo = value;
            // Setting false only stores the value and marks no change, so it reaches the file only
            // through a later save.
            if (mIsShowLogo)
            {
                mIsChanged = true;
                SaveFile();
            }
        }
    }

    bool mIsStartLoading;
    public bool IsStartLoading
    {
        get
        {
            return mIsStartLoading;
        }
        set
        {
            mIsStartLoading = value;
            if (mIsStartLoading)
            {
                mIsChanged = true;
                SaveFile();
            }
        }
    }

    bool mIsEndLoading;
    public bool IsEndLoading
    {
        get
        {
            return mIsEndLoading;
        }
        set
        {
            mIsEndLoading = value;
            if (mIsEndLoading)
            {
                mIsChanged = true;
                SaveFile();
            }
        }
    }

    bool mIsStartMakeName;
    public bool IsStartMakeName
    {
        get
        {
            return mIsStartMakeName;
        }
        set
        {
            mIsStartMakeName = value;
            if (mIsStartMakeName)
            {
                mIsChanged = true;
                SaveFile();
            }
        }
    }

    bool mIsEndMakeName;
    public bool IsEndMakeName
    {
        get
        {
            return mIsEndMakeName;
        }
        set
        {
            mIsEndMakeName = value;
            if (mIsEndMakeName)
            {
                mIsChanged = true;
                SaveFile();
            }
        }
    }

    /// <summary>
    /// Highest step reached so far, compared level by level: large, then middle, then small.
    /// </summary>
    int mLNGBig;
    int mNGBig;
    int mNGSmall;

    public void CountNG(int lng, int bigID, int smallId)
    {
        // Accepts only a step later than the stored one, compared as (large, middle, small) in
        // order. With (1,2,3) stored, (1,2,4), (1,3,0) and (2,0,0) pass, while (1,2,3) and (1,1,9)
        // are dropped without a send.
        if ((lng == mLNGBig && bigID == mNGBig && smallId > mNGSmall) || (lng == mLNGBig && bigID > mNGBig) || lng > mLNGBig)
        {
            mLNGBig = lng;
            mNGBig = bigID;
            mNGSmall = smallId;
            // Marks the state dirty but does not call SaveFile, so the step is written on the next
            // save, such as when a flag is set to true.
            mIsChanged = true;

            GADic.Clear();

            // Each level is zero-padded to three digits, so step (1,2,4) gives 001_002_004.
            GADic.Add("step", string.Format("{0:000}_{1:000}_{2:000}", lng, bigID, smallId));
            GameApp.SendToServer(new SprotoType.UpdateBeginner.request
            {
                large_id = lng,
                middle_id = bigID,
                small_id = smallId
            }, Protocol.UpdateBeginner.Tag);
        }
    }

    /// <summary>
    /// Unlike the three-part version, an equal (large, middle) pair is accepted and sent again, and
    /// mNGSmall is left unchanged; a later pair starts mNGSmall again from 0.
    /// </summary>
    public void CountNG(int lng, int bigID)
    {
        // Rejects only an earlier pair: with (2,1) stored, (1,5) and (2,0) are dropped.
        if ((lng == mLNGBig && bigID == mNGBig) || (lng == mLNGBig && bigID > mNGBig) || lng > mLNGBig)
        {
            if (lng != mLNGBig || bigID != mNGBig)
            {
                mNGSmall = 0;
            }
            mLNGBig = lng;
            mNGBig = bigID;
            mIsChanged = true;

            GADic.Clear();

            GADic.Add("step", string.Format("{0:000}_{1:000}", lng, bigID));
            GameApp.SendToServer(new SprotoType.UpdateBeginner.request
            {
                large_id = lng,
                middle_id = bigID
            }, Protocol.UpdateBeginner.Tag);
        }
    }


    Dictionary<string, string> GADic = new Dictionary<string, string>();


    /// <summary>
    /// Writes nothing unless a step or a flag changed since the last save or load.
    /// </summary>
    public void SaveFile()
    {
        if (mIsChanged)
        {
            XTable table = new XTable();
            // Flags are stored as 1 or 0 and the three step levels as plain integers, all in one
            // table that XDataExchange.Lua turns into text.
            table["IsShowLogo"] = IsShowLogo ? 1 : 0;
            table["IsStartLoading"] = IsStartLoading ? 1 : 0;
            table["IsEndLoading"] = IsEndLoading ? 1 : 0;
            table["IsStartMakeName"] = IsStartMakeName ? 1 : 0;
            table["IsEndMakeName"] = IsEndMakeName ? 1 : 0;
            table["LNGBig"] = mLNGBig;
            table["NGBig"] = mNGBig;
            table["NGSmall"] = mNGSmall;
            XFile.CreatePersisitentFile("Account/GA.data", XDataExchange.Lua.GetString(table));
            mIsChanged = false;
            Debug.Log("SaveFile GA!!!!!!!!!!!!");
        }
    }

    void LoadFile()
    {
        string file = XFile.LoadPersisitentFile("Account/GA.data");
        XTable table = XDataExchange.Lua.GetTable(file);

        // A null table leaves every field at its default and mIsCreateFile false.
        if (table != null)
        {
            mIsCreateFile = true;
            // A key missing from the file keeps the field's current value; any number other than 1
            // reads as false.
            if (table.Contains("IsShowLogo"))
            {
                mIsShowLogo = table.Int("IsShowLogo") == 1 ? true : false;
            }
            if (table.Contains("IsStartLoading"))
            {
                mIsStartLoading = table.Int("IsStartLoading") == 1 ? true : false;
            }
            if (table.Contains("IsEndLoading"))
            {
                mIsEndLoading = table.Int("IsEndLoading") == 1 ? true : false;
            }
            if (table.Contains("IsStartMakeName"))
            {
                mIsStartMakeName = table.Int("IsStartMakeName") == 1 ? true : false;
            }
            if (table.Contains("IsEndMakeName"))
            {
                mIsEndMakeName = table.Int("IsEndMakeName") == 1 ? true : false;
            }
            if (table.Contains("LNGBig"))
            {
                mLNGBig = table.Int("LNGBig");
            }
            if (table.Contains("NGBig"))
            {
                mNGBig = table.Int("NGBig");
            }
            if (table.Contains("NGSmall"))
            {
                mNGSmall = table.Int("NGSmall");
            }
            // Fields are set directly rather than through the setters, so loading by itself
            // triggers no save.
            mIsChanged = false;
        }
    }
}
