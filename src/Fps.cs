/*
 * Start restores normal time scale, fills timeleft from updateInterval and tints the renderer's
 * material black at half alpha. Update and OnGUI do nothing.
 */
using UnityEngine;

public class Fps : MonoBehaviour
{
	public Fps()
	{
	}

	private void Start()
	{
		Time.timeScale = 1f;
		this.timeleft = this.updateInterval;
		base.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0.5f);
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
	}

	public GameObject oManager;

	private float accum;

	private float frames;

	private float timeleft;

	private float updateInterval = 0.5f;

	private string fpsString = string.Empty;
}
