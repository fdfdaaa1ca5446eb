/*
 * Exposes a screen orientation setting for the inspector, Portrait by default.
 */
using UnityEngine;

public class ScreenOrientationSetter : MonoBehaviour 
{
	public ScreenOrientation ScreenOrientation = ScreenOrientation.Portrait;
	private void Start()
	{
	}
}
