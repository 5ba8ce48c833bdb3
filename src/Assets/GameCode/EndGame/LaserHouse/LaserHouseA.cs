using UnityEngine;

public class LaserHouseA : MonoBehaviour
{
	public LaserHouseB laserB;
	public GameObject laser;
	private bool destroied;

	public void DestroyLaser()
	{
		if (!destroied)
		{
			destroied = true;
			Destroy(laser);
		}
	}
}
