/*
 * Forwards a destroy request to the linked LaserHouseA, doing nothing when none is assigned.
 */
using UnityEngine;

public class LaserHouseB : MonoBehaviour
{
	public LaserHouseA laserA;

	public void DestroyLaser()
	{
		if (laserA != null)
		{
			laserA.DestroyLaser();
		}
	}
}
