/*
 * Destroys the laser object once; the flag makes any later call do nothing.
 */
using UnityEngine;

public class LaserHouseA : MonoBehaviour
{
	public LaserHouseB laserB;
	public GameObject laser;
	private bool destroyed;

	public void DestroyLaser()
	{
		if (!destroyed)
		{
			destroyed = true;
			Destroy(laser);
		}
	}
}
