/*
 * Runs the pause menu: Escape calls Execute from Update, which toggles between Pause and Unpause
 * unless a tutorial step already holds the game paused. Pause saves the current music clip,
 * switches to calm music and sets timeScale to 0. Unpause restores the saved clip and timeScale 1.
 * The static isPaused flag is read by other scripts and gates OnGUI drawing. Pause and Unpause
 * read the instance field, which only GetInstance assigns, so GetInstance must run before either
 * is called.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{

    /// <summary>
    /// Shared with other scripts, such as Pixel.GetPixel, which ignores pickups while this is true.
    /// </summary>
    public static bool isPaused = false;
    private static PauseMenu instance;

    private AudioClip buttonClip;
	public GUIStyle guiStyle;
	
	public Texture menuTextureEmpty;
	public Texture menuTextureResume;
	public Texture menuTextureRestart;
	public Texture menuTextureLevels;
	public Texture menuTextureExit;
	
	private Texture curTexture;
	
	public AudioClip lastClip;
		
	
	void Awake()
	{
        buttonClip = Resources.Load("ButteonSound_02", typeof(AudioClip)) as AudioClip;
		curTexture = menuTextureEmpty;
	}
	
	public static void Execute()
	{
        if (Tutorial.isPaused) return;

        if (isPaused)
		{
			Unpause();
		}
		else
		{
			Pause();
		}
	}
	
	public static void Pause()
	{
        if (Tutorial.isPaused) return;

        if (isPaused) return;
		// Saved here so Unpause can resume the same track after the calm music.
		instance.lastClip = GameUI.GetCurrentClip();
		GameUI.PlayCalmMusic();

		// Only the first call of a pause does this, because the isPaused guard above returns early
		// on a repeat call.
		Time.timeScale = 0;
		isPaused = true;
	}
	
	public static void Unpause()
	{
		if (!isPaused) return;
		GameUI.PlayClip(instance.lastClip);

		Time.timeScale = 1;
		isPaused = false;
	}

	public static PauseMenu GetInstance()
	{
		// Creates the menu from the prefab on first use. Later calls return the same component.
		if (instance == null)
		{
			instance = (Instantiate(Resources.Load("MenuPrefab", typeof(GameObject))) as GameObject).GetComponent(typeof(PauseMenu)) as PauseMenu;
		}
		
		return instance;
	}

	void Update () 
	{	
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Execute();
		}
	}
	
	public static void DestroyPauseObject()
	{
		// Called first so timeScale and music are restored even when the menu object is torn down
		// while paused.
		Unpause();
		if (instance != null)
		{
			Destroy (instance.gameObject);
		}
	}
	
	void OnGUI ()
	{
		if (!isPaused) return;

        GUI.DrawTexture(RectClass.ResizeToScreen(new Rect(-793.5f, 937.95f, 1, 1)), curTexture);

		if (GUI.Button(RectClass.ResizeToScreen(new Rect(2.8f, 5.2f, 3.43f, 8.8f)), string.Empty, guiStyle))
		{
            // Each button plays the click sound, then runs its action after the clip's length.
            audio.clip = buttonClip;
            audio.Play();

			// Invoke waits in scaled time and would never fire at timeScale 0, so time is resumed
			// first. isPaused stays true, so the menu keeps drawing until the invoked method calls
			// Unpause.
			Time.timeScale = 1;
			Invoke("ResumeButton", buttonClip.length);
		}
		
		if (GUI.Button(RectClass.ResizeToScreen(new Rect(2.8f, 3.38f, 3.43f, 8.8f)), string.Empty, guiStyle))
		{
            audio.clip = buttonClip;
            audio.Play();

            Time.timeScale = 1;
			Invoke("RestartLevelButton", buttonClip.length);
		}
		
		if (GUI.Button(RectClass.ResizeToScreen(new Rect(2.8f, 2.49f, 3.43f, 8.8f)), string.Empty, guiStyle))
		{
            audio.clip = buttonClip;
            audio.Play();

            Time.timeScale = 1;
			Invoke("LevelsButton", buttonClip.length);
		}
		
		if (GUI.Button(RectClass.ResizeToScreen(new Rect(2.8f, 2, 3.43f, 8.8f)), string.Empty, guiStyle))
		{
            audio.clip = buttonClip;
            audio.Play();

            Time.timeScale = 1;
			Invoke("ExitButton", buttonClip.length);
		}
	}
	
	void LevelsButton()
	{
		Unpause();
        LoadingLevelScreen.LoadLevel("Worlds");
	}
	
	void ResumeButton()
	{
		Unpause();
	}
	
	public void RestartLevelButton()
	{
		Unpause();
        // Reloads the scene that is currently loaded.
        LoadingLevelScreen.LoadLevel(Application.loadedLevel);
    }
	
	void ExitButton()
	{
		Application.Quit();
	}
}
