/*
 * Runs the game at double speed while the button is held and shows the DoubleSpeed marker.
 * Starting, releasing or disabling returns the game to normal speed.
 */
using UnityEngine;

public class SpeedOnBattle : MonoBehaviour 
{
    public GameObject DoubleSpeed;	
	void Start () 
    {
        GameApp.NormalSpeed();
	}
	
	void Update () 
    {
	}

    public void OnPressed()
    {
        DoubleSpeed.SetActive(true);
        GameApp.DoubleSpeed();
    }

    public void OnReleased()
    {
        DoubleSpeed.SetActive(false);
        GameApp.NormalSpeed();
    }

    /// <summary>
    /// Restores normal speed even if the object is disabled while still pressed.
    /// </summary>
    public void OnDisable()
    {
        GameApp.NormalSpeed();
    }
}
