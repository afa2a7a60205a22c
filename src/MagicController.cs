using UnityEngine;

/// <summary>
/// The magic room page of the battle preparation panel: the magic points the room holds and the
/// time until it is full again.
/// </summary>
public class MagicController : MonoBehaviour
{
    public UILabel PointValue;

    public UILabel TimeLeft;

    /// <summary>
    /// Called every frame while the page is shown.
    /// </summary>
    public void PresentData(float elapsed)
    {
        MagicRoom room = GameApp.GameWorld.PlayerTown.MagicRoom;
        if (room == null)
        {
            return;
        }
        PointValue.text = room.PointNumber + "/" + room.PointMaxNumber;
        int timeLeft = room.GetTimeLeftTotal();
        TimeLeft.gameObject.SetActive(timeLeft > 0);
        if (timeLeft > 0)
        {
            TimeLeft.text = GameWorld.GetTimeString(timeLeft, false);
        }
    }
}
