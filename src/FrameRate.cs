using UnityEngine;

[System.Serializable]
public class FrameRate : MonoBehaviour {
	// public member variables
	public float updateInterval = 0.5f;
	
	// internals
	private float accum = 0.0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	public int frameRate = 0;
	
	// Use this for initialization
	public virtual void Start() { timeleft = updateInterval; }
	
	// Update is called once per frame
	public virtual void Update() {
		// Stopped time has a deltaTime of zero, so paused frames are not counted.
		if (Time.timeScale == 0) return;
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate, scaled by timeScale.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval end
		if( timeleft <= 0.0f ) {
			// Mean of the per-frame rates, e.g. 25 frames at 0.02 s give 50.
			frameRate = (int)(accum/frames);
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
	
	public virtual void Main() { }
}
