/*
 * Keeps one menu music player alive across scene loads.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour
{
	private static MenuMusic instance;
	
	void Awake ()
	{
        // A second copy that wakes after the first destroys itself, so the music does not restart.
        if (instance==null) instance=this;
        else
		{
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
		audio.Play();
	}
	
	public static void DestroyMenuMusic ()
	{
        if (instance==null) return;
        Destroy(instance.gameObject);
    }
}
