/*
 * Checks or masks text against the DirtyWordsTemplate list by plain substring search. CheckWords
 * can also reject extra strings from mExtends, which is split lazily on '|'.
 */
using System;

public class WordsFilter
{
    /// <summary>
    /// Built on first use by either method, from mExtends.
    /// </summary>
    private static string[] mExtendsArr;

    /// <summary>
    /// Splitting on '|' gives the single item ",", so checkExtends rejects any name that contains a
    /// comma.
    /// </summary>
    private static string mExtends = ",";
    public WordsFilter()
    {
    }

    public static bool CheckWords(string name, bool checkExtends = false)
    {
        if (mExtendsArr == null)
        {
            mExtendsArr = mExtends.Split('|');
        }
        foreach (DirtyWordsTemplate dirtyWords in DirtyWordsTemplate.msTemplates.Values)
        {
            string word = dirtyWords.DirtyWords;
            // Any occurrence anywhere in the name rejects it, including a listed word inside a
            // longer word.
            if (name.IndexOf(word) >= 0)
            {
                UnityEngine.Debug.Log("wrong word:" + word + " in:" + name);
                return false;
            }
        }
        if (checkExtends)
        {
            foreach (string word in mExtendsArr)
            {
                if (name.IndexOf(word) >= 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static string TranseWords(string name)
    {
        if (mExtendsArr == null)
        {
            mExtendsArr = mExtends.Split('|');
        }
        foreach (DirtyWordsTemplate dirtyWords in DirtyWordsTemplate.msTemplates.Values)
        {
            string word = dirtyWords.DirtyWords;
            if (name.IndexOf(word) >= 0)
            {
                UnityEngine.Debug.Log("wrong word:" + word + " in:" + name);
                // Each listed word becomes as many '*' as its length, e.g. a four-letter word
                // becomes "****". Later words are searched in the already masked text.
                name = name.Replace(word, "*".PadRight(word.Length, '*'));
            }
        }          
        return name;
    }


    public static bool CheckLength(string value, int length)
    {
        // Returns false only when value is longer than length; equal length passes.
        if (value.Length > length)
        {
            return false;
        }
        return true;
    }
}
