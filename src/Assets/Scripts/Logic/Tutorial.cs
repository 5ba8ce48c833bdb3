/*
 * Shows ordered tutorial screens. Each Tutorial subscribes to a GameUI event, then waits until the
 * shared counter last equals its own cur index. It then freezes time, shows its texture, waits for
 * a left click, hides the texture and increments last so the next step can run. PauseMenu checks
 * the static isPaused to stay out of the way meanwhile.
 */
using UnityEngine;
using System.Collections;

public enum EventType
{
    OnEnteredLevel,
    OnGameStarted
}

public class Tutorial : MonoBehaviour
{
    public static bool isPaused;
    public Texture texture;
    public EventType type;

    public int cur;
    private static int last = 0;

    void Awake()
    {
        // Each instance's Awake resets the shared sequence, so numbering restarts at 0 when a
        // scene loads.
        last = 0;
        isPaused = false;

        if (type == EventType.OnEnteredLevel)
        {
            GameUI.thisScript.OnEnteredLevel += OnEnteredLevel;
        }
        else
        {
            GameUI.thisScript.OnGameStarted += OnGameStarted;
        }
    }

    void OnEnteredLevel()
    {
        StartCoroutine(OnEnteredLevelRoutine());
    }

    void OnGameStarted()
    {
        StartCoroutine(OnGameStartedRoutine());
    }

    IEnumerator OnEnteredLevelRoutine()
    {
        yield return null;

        // yield return null steps every frame even at timeScale 0, so these waits still work while
        // the game is frozen.
        if (cur != last)
            do
                yield return null;
            while (cur != last);

        Pause();
        GUITutorial.GetInstance().SwitchTutorialTexture(texture);

        do
            yield return null;
        while (!Input.GetMouseButtonDown(0));

        GUITutorial.GetInstance().HideGUI();
        Unpause();
        // Releases the step whose cur equals the new value. For example, step 1 runs after step 0
        // finishes.
        last++;
    }

    IEnumerator OnGameStartedRoutine()
    {
        yield return null;

        if (cur != last)
            do
                yield return null;
            while (cur != last);

        Pause();
        GUITutorial.GetInstance().SwitchTutorialTexture(texture);

        do
            yield return null;
        while (!Input.GetMouseButtonDown(0));

        GUITutorial.GetInstance().HideGUI();
        Unpause();
        last++;
    }

    void Pause()
    {
        isPaused = true;
        Time.timeScale = 0;
    }

    void Unpause()
    {
        isPaused = false;
        Time.timeScale = 1;
    }
}
