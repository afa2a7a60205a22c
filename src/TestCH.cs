/*
 * Logs a date made by adding a fixed tick count to the local-time Unix epoch, then that date's
 * midnight and its seconds since the epoch; also provides a descending bubble sort and a button
 * that unloads unused assets.
 */
using System;
using UnityEngine;

public class TestCH : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DateTime utcUnixTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // The TimeSpan constructor reads this long as ticks of 100 nanoseconds.
        var addTime = new TimeSpan(15426207370000000);
        var currentDate = utcUnixTime.Add(addTime);
        Debug.Log(currentDate);

        // Keeping only year, month and day gives midnight of that date.
        var oneDate = new System.DateTime(currentDate.Year, currentDate.Month, currentDate.Day);
        Debug.Log(oneDate);

        // Giây đã trôi qua
        int time = Convert.ToInt32((oneDate - utcUnixTime).TotalSeconds);
        Debug.Log(time);




    }
    public void Sort(int[] arr)
    {
        int sortIndex;
        int move;
        bool exc = false;
        // Each pass moves the smallest remaining value to the end; exc stays true only when a pass
        // swaps nothing, which ends the loop early.
        for (sortIndex = 1; sortIndex < arr.Length && !exc; sortIndex++)
        {
            exc = true;
            for (move = 0; move < arr.Length - sortIndex; move++)
            {
                if (arr[move] < arr[move + 1])
                {
                    exc = false;
                    var temp = arr[move];
                    arr[move] = arr[move + 1];
                    arr[move + 1] = temp;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 100, 50), "UnloadUnusedAssets"))
        {
            Resources.UnloadUnusedAssets();
        }
        if (GUI.Button(new Rect(10, 100, 100, 50), "Reload"))
        {

        }
        if (GUI.Button(new Rect(10, 200, 100, 50), "Destroy"))
        {

        }
    }


}
