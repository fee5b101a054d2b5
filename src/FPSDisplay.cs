/*
 * Shows a frame-rate average in the Text on the same GameObject: each frame adds
 * timeScale/deltaTime, and every frequency seconds the mean over the counted frames is written and
 * the totals restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
	public float frequency = 0.5f;
	public int FramesPerSec { get; protected set; }

	private float accum;
	private int frames;
	private float timeleft;

	void Start()
	{
		timeleft = frequency;
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 ) {
			float fps = accum / frames;
			this.GetComponent<Text>().text = string.Empty + fps;
			
			timeleft = frequency;
			accum = 0.0F;
			frames = 0;
		}
	}
}
