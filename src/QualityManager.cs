/*
 * Measures the frame rate and, while it stays below minAllowedFPS, switches off the objects and
 * scripts of one quality tier per check, tier 1 first. Update samples the rate. CheckAndAdjust
 * runs every four seconds after a four-second wait and disables the component once the rate is
 * above the minimum or all three tiers have been tried.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class QualityManager : MonoBehaviour {

	public float minAllowedFPS;

	public GameObject[] enabledForQuality1;
	public GameObject[] enabledForQuality2;
	public GameObject[] enabledForQuality3;

	public MonoBehaviour[] enabledScriptForQuality1;
	public MonoBehaviour[] enabledScriptForQuality2;
	public MonoBehaviour[] enabledScriptForQuality3;
		
	private int		qualityLevel 	= 1;
	private double  lastInterval;
	private int		frames			= 0;
	private double	fps;
	private double	updateInterval	= 1.8f;

	void Start () 
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		
		InvokeRepeating("CheckAndAdjust", 4f, 4f);
	}


	void CheckAndAdjust()
	{
		if(fps < minAllowedFPS)
		{
			switch(qualityLevel)
			{
				case 1:
					if(enabledForQuality1.Length > 0)
					{
						for(int i=0; i<enabledForQuality1.Length; i++)
						{
							enabledForQuality1[i].SetActive(false);
						}
					}
					if(enabledScriptForQuality1.Length > 0)
					{
						for(int i=0; i<enabledScriptForQuality1.Length; i++)
						{
							enabledScriptForQuality1[i].enabled = false;
						}	
					}
					break;
				case 2:
					if(enabledForQuality2.Length > 0)
					{
						for(int i=0; i<enabledForQuality2.Length; i++)
						{
							enabledForQuality2[i].SetActive(false);
						}
					}
					if(enabledScriptForQuality2.Length > 0)
					{
						for(int i=0; i<enabledScriptForQuality2.Length; i++)
						{
							enabledScriptForQuality2[i].enabled = false;
						}	
					}
					break;
				case 3:
					if( enabledForQuality3.Length > 0)
					{
						for(int i=0; i<enabledForQuality3.Length; i++)
						{
							enabledForQuality3[i].SetActive(false);
						}
					}
					if(enabledScriptForQuality3.Length > 0)
					{
						for(int i=0; i<enabledScriptForQuality3.Length; i++)
						{
							enabledScriptForQuality3[i].enabled = false;
						}	
					}
					break;
				default:
					break;
			}
		}

		// The level advances on every check, even a passing one. With a minimum of 25, a first
		// check at 20 fps turns tier 1 off; a second check at 28 fps leaves tier 2 on and disables
		// the component.
		qualityLevel++;
		
		if(fps > minAllowedFPS || qualityLevel > 3)
		{
			enabled = false;//just Disable when we don't need this check anymore
		}
	}

	void Update()
	{
		++frames;
		double newInterval = Time.realtimeSinceStartup;
		if (newInterval > lastInterval + updateInterval) 
		{
			// Divides frames by real elapsed time once more than 1.8 seconds have passed: 54
			// frames in 1.8 seconds gives 30 fps.
			fps = frames / (newInterval - lastInterval);
			frames = 0;
			lastInterval = newInterval;
		}
	}
}
