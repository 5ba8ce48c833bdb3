/*
 * Only World1 does anything: it loads the next scene through LoadingLevelScreen.
 */
using UnityEngine;

public class WorldMenu : MonoBehaviour
{
	public void World1 ()
	{
		LoadingLevelScreen.LoadLevel(Application.loadedLevel + 1);
	}

	public void World2 ()
	{
	
	}

	public void World3 ()
	{
	
	}
}
