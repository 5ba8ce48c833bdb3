/*
 * Controls the pickups: colored pixels placed on the ground at height 0.5 or dropped from height 7
 * by a falling coroutine. Each pixel is a prefab loaded by type name. The random helpers pick a
 * type by weight and pass it to SpawnPixel or ThrowPixel. When the player collects a pixel,
 * GetPixel credits money by type, removes its collider, floats and fades it, and destroys it once
 * its sound ends.
 */
using UnityEngine;
using System.Collections;

public enum PixelType
{
    red,
    blue,
    green,
    gold
}


public class Pixel : MonoBehaviour
{
    public PixelType type;
    public AudioClip audioClip;
    private Transform t;
	private Renderer r;

    /// <summary>
    /// The transform must be cached before FallRoutine starts, because the coroutine moves t each
    /// frame.
    /// </summary>
    public void Fall()
    {
        t = transform;
        StartCoroutine(FallRoutine());
    }

    public static void KillPixels()
    {
        // Finds objects by tag, so only pixels tagged "Pixel" are removed.
        GameObject[] pixels = GameObject.FindGameObjectsWithTag("Pixel");
        foreach (GameObject pixel in pixels)
        {
            Destroy(pixel);
        }
    }

    /// <summary>
    /// Speed grows by 9 per second each frame, so the drop speeds up. A throw from y=7 falls 6.5
    /// units in roughly sqrt(2*6.5/9) ≈ 1.2 s.
    /// </summary>
    IEnumerator FallRoutine()
    {
        float speed = 0;

        do
        {
            speed += 9 * Time.deltaTime;
            t.position += Vector3.down * speed * Time.deltaTime;
			yield return null;
        }
        while (t.position.y > 0.5f);

        // The last frame may overshoot below 0.5, so the height is snapped back to the resting
        // level.
        t.position = new Vector3(t.position.x, 0.5f, t.position.z);
       
    }

    public static void SpawnPixel(PixelType type)
    {
        // The integer overload is used and its upper bound is exclusive, giving 1..count-1. The
        // value is then used as a child name, so 3 becomes "3".
        float x = Random.Range(1, StartPos.StartPosesCount());
        // z is 2..9, then scaled and offset: 2 gives 2.79 and 9 gives 11.855.
        float z = Random.Range(2, 10);
        z *= 1.295f;
        z += 0.2f;

        // Takes only the x coordinate of the chosen child under the object named "StartPos".
        x = GameObject.Find("StartPos").transform.Find(x.ToString()).position.x;
        
        switch (type)
        {
            case PixelType.blue:
                Instantiate(Resources.Load("Pixel_Blue", typeof(Pixel)), new Vector3(x, 0.5f, z), Quaternion.identity);
                break;
            case PixelType.gold:
                Instantiate(Resources.Load("Pixel_Gold", typeof(Pixel)), new Vector3(x, 0.5f, z), Quaternion.identity);
                break;
            case PixelType.green:
                Instantiate(Resources.Load("Pixel_Green", typeof(Pixel)), new Vector3(x, 0.5f, z), Quaternion.identity);
                break;
            case PixelType.red:
                Instantiate(Resources.Load("Pixel_Red", typeof(Pixel)), new Vector3(x, 0.5f, z), Quaternion.identity);
                break;
        }
    }

    public static void SpawnPixel(PixelType type, Vector3 position)
    {
        position.y = 0.5f;

        switch (type)
        {
            case PixelType.blue:
                Instantiate(Resources.Load("Pixel_Blue", typeof(Pixel)), position, Quaternion.identity);
                break;
            case PixelType.gold:
                Instantiate(Resources.Load("Pixel_Gold", typeof(Pixel)), position, Quaternion.identity);
                break;
            case PixelType.green:
                Instantiate(Resources.Load("Pixel_Green", typeof(Pixel)), position, Quaternion.identity);
                break;
            case PixelType.red:
                Instantiate(Resources.Load("Pixel_Red", typeof(Pixel)), position, Quaternion.identity);
                break;
        }
    }
    
    public static void ThrowPixel(PixelType type, Vector3 position)
    {
        position.y = 0.5f;
        Pixel pixel;
        switch (type)
        {
        	default: pixel = new Pixel(); break;
            case PixelType.blue:
                // Each thrown pixel starts at height 7 above the given x/z, and Fall below drops
                // it to 0.5.
                pixel = Instantiate(Resources.Load("Pixel_Blue", typeof(Pixel)), new Vector3(position.x, 7f, position.z), Quaternion.identity) as Pixel;
                break;
            case PixelType.gold:
                pixel = Instantiate(Resources.Load("Pixel_Gold", typeof(Pixel)), new Vector3(position.x, 7f, position.z), Quaternion.identity) as Pixel;
                break;
            case PixelType.green:
                pixel = Instantiate(Resources.Load("Pixel_Green", typeof(Pixel)), new Vector3(position.x, 7f, position.z), Quaternion.identity) as Pixel;
                break;
            case PixelType.red:
                pixel = Instantiate(Resources.Load("Pixel_Red", typeof(Pixel)), new Vector3(position.x, 7f, position.z), Quaternion.identity) as Pixel;
                break;
        }

		pixel.Fall();
    }
    
    public static void GenerateRandomPixel(Vector3 position)
    {
        // Values 0..99 split into bands: 0–29 blue, 30–59 red, 60–89 green, 90–99 gold. For
        // example, 45 spawns red. The bands do not overlap, so one spawn happens per call.
        int random = Random.Range(0, 100);

        if (random >= 0 && random < 30)
            SpawnPixel(PixelType.blue, position);

        if (random >= 30 && random < 60)
            SpawnPixel(PixelType.red, position);


        if (random >= 60 && random < 90)
            SpawnPixel(PixelType.green, position);


        if (random >= 90)
            SpawnPixel(PixelType.gold, position);
    }

    public static void ThrowRandomPixel(Vector3 position)
    {
        int random = Random.Range(0, 100);

        if (random >= 0 && random < 30)
            ThrowPixel(PixelType.blue, position);

        if (random >= 30 && random < 60)
            ThrowPixel(PixelType.red, position);


        if (random >= 60 && random < 90)
            ThrowPixel(PixelType.green, position);


        if (random >= 90)
            ThrowPixel(PixelType.gold, position);
    }

    public static void GenerateRandomPixel()
    {
        int random = Random.Range(0, 100);

        if (random >= 0 && random < 30)
            SpawnPixel(PixelType.blue);

        if (random >= 30 && random < 60)
            SpawnPixel(PixelType.red);


        if (random >= 60 && random < 90)
            SpawnPixel(PixelType.green);


        if (random >= 90)
            SpawnPixel(PixelType.gold);
    }

    public void GetPixel()
    {
        // Pickups are ignored while the pause menu is open.
        if (PauseMenu.isPaused) return;

        audio.clip = audioClip;
        audio.Play();

        t = transform;

        // Rewards are blue 40, green 50, red 60 and gold 70. Each amount is shown half a unit
        // above the pixel and added to the money total.
        switch (type)
        {
            case PixelType.blue:            
                AnimateDamage.ShowDamageText(t.position + Vector3.up * 0.5f, 40);
                GameUI.thisScript.AddMoney(40);
                break;
            case PixelType.gold:                
                AnimateDamage.ShowDamageText(t.position + Vector3.up * 0.5f, 70);
                GameUI.thisScript.AddMoney(70);
                break;
            case PixelType.green:                
                AnimateDamage.ShowDamageText(t.position + Vector3.up * 0.5f, 50);
                GameUI.thisScript.AddMoney(50);
                break;
            case PixelType.red:                
                AnimateDamage.ShowDamageText(t.position + Vector3.up * 0.5f, 60);
                GameUI.thisScript.AddMoney(60);
                break;
        }

        t = transform;
		r = t.GetChild (0).renderer;
        // Removing the collider stops the same pixel from being collected again while it animates.
        Destroy(collider);
        StartCoroutine(AnimatePixel());        
    }

    /// <summary>
    /// For one second of scaled time, the pixel rises 1 unit per second and its alpha drops by
    /// about 1 per second. It then waits until the pickup sound finishes, so destroying the object
    /// does not cut the sound off.
    /// </summary>
    IEnumerator AnimatePixel()
    {
        float curTime = Time.time;
        while (Time.time < curTime + 1)
        {
            t.position += Vector3.up * Time.deltaTime;
            r.material.color -= new Color(0, 0, 0, 1 * Time.deltaTime);
            yield return 0;
        }

        do
        {
            yield return null;
        } while (audio.isPlaying);

        Destroy(gameObject);
    }
}
