using UnityEngine;

public class Chronometer : MonoBehaviour
{
	public TextMesh textLCD;
	private int min;
	private int sec;
	private int time;
	public int maximumTimeInSecond = 14400;
	public float updatePeriod = 1f;

	private void Start()
	{
		base.InvokeRepeating("SlowUpdate", 0f, this.updatePeriod);
	}

	/// <summary>
	/// Advances one count per updatePeriod (1 s) and wraps to 0 after maximumTimeInSecond; 14400 shows as
	/// 240:00.
	/// </summary>
	private void SlowUpdate()
	{
		this.min = this.time / 60;
		this.sec = this.time - this.min * 60;
		this.textLCD.text = string.Format("{0:00}:{1:00}", this.min, this.sec);
		this.time++;
		if (this.time > this.maximumTimeInSecond)
		{
			this.time = 0;
		}
	}
}
