/*
 * Runs one level's HUD and flow in two phases. During selection, the SelectViking coroutine lets
 * clicks move vikings from the slot textures into the VikingSelector's list and toggles the add
 * and start buttons. StartGame tears down the selection GUI and starts the input, targeting and
 * pixel-spawning coroutines plus WaitRoutine, which after pauseTime fades the ambient track and
 * starts the points countdown. The pixel total, the selected slot and the per-slot cooldowns meet
 * in CanSpawnViking, which decides when start positions are shown. FinishGame stops every
 * coroutine and, on a win, counts points and pixels down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUI : MonoBehaviour
{
	public delegate void EnteredLevel();
	public delegate void GameStarted ();
	
	public bool ended;
	private AudioClip buttonClip;
	public AudioClip ambientClip;
	public AudioClip music1Clip;
	public AudioClip music2Clip;
	private float startTime;
	public AudioClip winClip;
	public AudioClip loseClip;
	public int time, world, level;
	private ParticleSystem pixelParticle;
	public int startMoney;
	public float sizeA = 0.02f;
	public float sizeB = 0.04f;
	public GUITexture[] places;
	public Rect rect;
	public GUITexture placeGUI;
	public int selectedViking;
	/// <summary>
	/// Resources paths of viking prefabs; AddVikingToList loads one at a random index for the extra
	/// slot.
	/// </summary>
	public static string[] vikingsResource = 
	{
		"_1AxeViking",
		"_AxeShieldViking",
		"_1SwordViking",
		"_2AxeViking",
		"_2SwordViking",
		"_BombViking",
		"_BowViking(+3)",
		"_BowViking(Fire)",
		"_BowViking(Ice)",
		"_FireMageViking",
		"_IceMageViking",
		"_PixlatorViking",
		"_ShieldViking",
		"_SwordShieldViking",
	};
	public Button startButton;
	public Color color;
	public Button pauseButton;
	public float space;
	public LayerMask pixelAndStartPos;
	public Transform[] vikingLoadingBars;
	public int vikingCount{ get; set;}
	public int arrowCount { get; set; }
	private GameObject addButton;
	public GUITexture barObject;
	/// <summary>
	/// Static currency total, reset in Awake and StartGame and compared with a viking's money cost
	/// before spawning.
	/// </summary>
	public static int pixels = 0;
	public float pauseTime = 10f;
	public event GameStarted OnGameStarted;
	public event EnteredLevel OnEnteredLevel;
	
	GameObject musicButton;
	/// <summary>
	/// Assigned in Awake; the static members below reach the instance through it, so they need
	/// Awake to have run.
	/// </summary>
	public static GameUI thisScript;
	public float points = 10000f;
	public VikingSelector script;
	public List<Viking> vikings = new List<Viking>();
	/// <summary>
	/// availableVikings bounds the slots ChooseTargetViking checks: 5 until AddVikingToList raises
	/// it to 6. lastViking is the highlighted slot.
	/// </summary>
	private int availableVikings = 5, lastViking;
	private Transform timerObj;
	public bool isHiding;
	public static Transform cam;
	[HideInInspector]
	public GUIText informationText;
	/// <summary>
	/// Remaining cooldown per slot; 0 means ready, which CanSpawnViking tests.
	/// </summary>
	private float[] delay;
	
	public void PlayButtonClip ()
	{
		if(buttonClip == null) return;
		audio.PlayOneShot (buttonClip);
	}
	
	public void AddMoney (int amount)
	{
		// The HUD is edited by replacing the exact "Pixels: N" substring, so the replacement must
		// happen before pixels changes; e.g. pixels 20 and amount -15 turn "Pixels: 20" into
		// "Pixels: 5". Spawns pass negative amounts.
		ChangeInformationText(informationText.text.Replace("Pixels: " + pixels.ToString(), "Pixels: " + (amount + pixels).ToString() ));
		pixels += amount;
		if(CanSpawnViking()) StartPos.ShowAll();
	}
	
	void Start()
	{
		// Subscribers fire in Start, after the Awake calls of scene objects have run.
		if(OnEnteredLevel != null) OnEnteredLevel();
	}
	
	void Awake() 
	{
		MenuMusic.DestroyMenuMusic();
		Instantiate(Resources.Load("HideButton_GUI"));
		
		GameObject.Find("VikingLoandingBar3").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		buttonClip = Resources.Load("ButteonSound_02", typeof(AudioClip)) as AudioClip;
		
		Instantiate(Resources.Load("_PoolManager"));
		musicButton = Resources.Load("Sound_GUI", typeof(GameObject)) as GameObject;
		addButton = GameObject.Find("AddViking_GUI");
		cam = Camera.main.transform;
		GameObject.Find("StateBar_GUI").transform.localPosition = new Vector3(-2.957764f, 0.64f, -3.481934f);
		pixels = 0;
		availableVikings = 5;
		
		thisScript = this;
		
		// rect and space hold divisors of the screen size, not pixels; e.g. width 1000, rect.x 2
		// and space 10 put slot 0 at x 500 and slot 1 at x 400.
		for(int i = 0; i < 6; i++)
		{
			places[i] = Instantiate(placeGUI) as GUITexture;
			places[i].pixelInset = new Rect(Screen.width/rect.x - i * (Screen.width/space), Screen.height/rect.y , Screen.width/rect.width,Screen.height/rect.height);
		}
		informationText = GameObject.Find("VikingInformation_GUIText").guiText;
		delay = new float[6];
		delay[0] = 0;
		delay[1] = 0;
		delay[2] = 0;
		delay[3] = 0;
		delay[4] = 0;
		delay[5] = 0;
		foreach(Transform t in vikingLoadingBars)
		{
			// Bars start at zero height; Delay later shows remaining cooldown with them.
			t.localScale = new Vector3(t.localScale.x, 0f, 1f);
		}
		
		// With no information text the editor is paused and audio, particle and selection setup
		// are skipped.
		if(!informationText) 
		{
			Debug.Break();
			return;
		}
		
		audio.loop = true;
		audio.clip = ambientClip;
		audio.Play();
		
		pixelParticle = GameObject.Find("PixelOldParticle").particleSystem;
		pixelParticle.Stop();
		
		informationText.fontSize = (int)(sizeA * Screen.width);
		
		StartCoroutine(SelectViking());
	}
	
	public static void AddVikingToList()
	{
		// Only the first call has an effect: it swaps the bar texture, opens slot 5 to
		// ChooseTargetViking and fills it with a random prefab.
		if(thisScript.availableVikings == 6) return;
		thisScript.barObject.texture = Resources.Load("GP_Bar01", typeof(Texture)) as Texture;
		thisScript.availableVikings = 6;
		Viking viking = (Viking) Resources.Load( vikingsResource[ Random.Range(0, vikingsResource.Length) ], typeof(Viking));
		thisScript.vikings.Add( viking );
		thisScript.places[5].texture = viking.texture;
	}
	
	public IEnumerator ReducePointsRoutine ()
	{
		// Points lost per second, so the total nears zero after about time seconds; this is
		// integer division, e.g. time 300 gives 33.
		float amount = 10000/time;
		int lastPoints = 10000;
		do
		{
			points -= Time.deltaTime * amount;
			// lastPoints tracks the last integer written, so Replace finds the text currently
			// shown. Reaching zero loses the level.
			ChangeInformationText(informationText.text.Replace("Points: " + lastPoints, "Points: " + (int)(points)));
			lastPoints = (int) points;
			yield return null;
		}while(points > 0);
		points = 0;
		FinishGame(false);
	}
	
	/// <summary>
	/// These static helpers act on the instance's AudioSource through thisScript.
	/// </summary>
	public static void PlayCalmMusic ()
	{
		thisScript.audio.clip = thisScript.ambientClip;
		thisScript.audio.Play();
	}
	
	public static void PlayClip( AudioClip clip)
	{
		thisScript.audio.clip = clip;
		thisScript.audio.Play();
	}
	
	public static AudioClip GetCurrentClip ()
	{
		return thisScript.audio.clip;
	}
	
	public void StartGame ()
	{
		// StopAllCoroutines below ends SelectViking, so it must run before the game-phase
		// coroutines are started.
		if(OnGameStarted != null) OnGameStarted();
		
		Destroy(GameObject.Find("HideButton_GUI(Clone)"));
		
		startTime = Time.time;
		audio.Stop();
		audio.clip = music1Clip;
		audio.Play();
		PlayButtonClip();
		StartPos.InitializePoses();
		Instantiate(musicButton);
		PauseMenu.GetInstance();
		StartPos[] starts = FindObjectsOfType(typeof(StartPos)) as StartPos[];
		foreach(StartPos start in starts)
			start.Initialize();
		
		Destroy(GameObject.Find("VikingSelectionWindow_GUI"));
		Destroy(GameObject.Find("AddViking_GUI"));
		
		pauseButton = Instantiate(pauseButton.transform) as Button;

		
		Destroy(startButton.gameObject);
		Destroy(script.gameObject);
		
		StopAllCoroutines();
		
		Totem[] totems = FindObjectsOfType(typeof(Totem)) as Totem[];
		foreach(Totem totem in totems)
			totem.StartFunction();
		
		StartCoroutine(SetViking());
		StartCoroutine(ChooseTargetViking());
		StartCoroutine( SpawnPixels() );
		informationText.fontSize = (int)(sizeB * Screen.width);
		// pixels is reset before the text is built so that AddMoney finds "Pixels: 0" to replace
		// with startMoney.
		pixels = 0;
		ChangeInformationText("World: " + world + "\nLevel: " + level + "\nPixels: " + pixels + "\nPoints: " + points);
		AddMoney(startMoney);
		
		if(CanSpawnViking()) StartPos.ShowAll();
		
		StartCoroutine(WaitRoutine());
	}
	
	IEnumerator WaitRoutine ()
	{
		// Volume drops by a third per second, so the fade takes about 3 s and ends near pauseTime.
		// Half a second later the hurry phase starts: old-pixel particles, points countdown and
		// the second track at full volume.
		yield return new WaitForSeconds(pauseTime - 3f);
		do 
		{
			audio.volume -= (1f * Time.deltaTime)/3;
			yield return null;
		}while(audio.volume > 0);
		
		yield return new WaitForSeconds(0.5f);
		pixelParticle.Play();
		OldPixel.Initiate();
		StartCoroutine( ReducePointsRoutine() );
		audio.Stop();
		audio.volume = 1;
		audio.clip = music2Clip;
		audio.Play();
		HurryUpText.CreateInstance();
	}
	
	void SpawnViking (Viking viking, Vector3 spawnPoint, Vector3 direction)
	{		
		Viking v = Instantiate(viking, spawnPoint, viking.transform.rotation) as Viking;
		// direction is the value filled in by StartPos.CanSpawn.
		v.direction = direction;
	}
	
	void FixVikingsArray ()
	{	
		// One pass pulls each entry into an empty slot just before it, along with its texture;
		// e.g. clearing slot 1 of [A,B,C,D,E] gives [A,C,D,E,null].
		for(int i = 1; i < 5; i++)
			if(vikings[i - 1] == null)
			{
				vikings[i - 1] = vikings[i];
				vikings[i] = null;
				places[i - 1].texture = places[i].texture;
				places[i].texture = null;
			}
	}
		
	public void FinishGame(bool win)
	{
		// Input, spawning and countdown stop with StopAllCoroutines. Tagged vikings are halted and
		// arrows destroyed. On a win, points plus pixels go to the end screen score while the HUD
		// counts both down.
		ended = true;
		print (Time.time - startTime);
		Pixel.KillPixels();
		StopAllCoroutines();
		GameObject[] vikingsObj = GameObject.FindGameObjectsWithTag("Viking");
		for(int i = 0; i < vikingsObj.Length; i++)
			(vikingsObj[i].GetComponent(typeof(Viking)) as Viking).Stop();
		GameObject[] arrows = GameObject.FindGameObjectsWithTag("Arrow");
		for(int i = arrows.Length - 1; i >= 0; i--)
			Destroy(arrows[i]);
		EndGame.GetInstance().SetLevel(level);
		audio.Stop();
		audio.loop = false;
		
		if(win)
			audio.clip = winClip;
		else
			audio.clip = loseClip;
		audio.Play();
		
		if(win)
		{
			StartAddingPointsRoutine();
			EndGame.GetInstance().AddScore((int)points + pixels);
		}
	}
	
	void StartAddingPointsRoutine ()
	{
		StartCoroutine(ClearPointsRoutine());
		StartCoroutine(ClearPixelsRoutine());
	}
	
	IEnumerator ClearPointsRoutine ()
	{
		// A third of the start value per second, so the count takes about 3 s whatever its size;
		// e.g. 6000 points falls 2000 per second.
		float speed = points/3;
		float lastPoints = (int)points;
		do
		{
			points -= speed * Time.deltaTime;
			ChangeInformationText(informationText.text.Replace("Points: " + lastPoints, "Points: " + (int)(points)));
			lastPoints = (int) points;
			yield return null;
		}while(points > 0);
		points = 0;
		ChangeInformationText(informationText.text.Replace("Points: " + lastPoints, "Points: " + (int)(points)));
	}
	
	IEnumerator ClearPixelsRoutine ()
	{
		float speed = pixels/3;
		// pixelsTemp keeps the fractional progress while pixels holds the truncated value shown.
		float pixelsTemp = pixels;
		int lastPixels = pixels;
		do
		{
			pixelsTemp -= speed * Time.deltaTime;
			pixels = (int)(pixelsTemp);
			ChangeInformationText(informationText.text.Replace("Pixels: " + lastPixels, "Pixels: " + (pixels)));
			lastPixels = pixels;
			yield return null;
		}while(pixelsTemp > 0);
		pixels = 0;
		ChangeInformationText(informationText.text.Replace("Pixels: " + lastPixels, "Pixels: " + (pixels)));
	}
	
	IEnumerator GoToLevel ( float time, int level)
	{
		yield return new WaitForSeconds(time);
		// Loads the next build index after the wait, unless the current scene is the last one.
		if(Application.levelCount <= Application.loadedLevel + 1) yield break;
		LoadingLevelScreen.LoadLevel(Application.loadedLevel + 1);
	}
	
	IEnumerator SpawnPixels ()
	{
		while(true) 
		{
			Pixel.GenerateRandomPixel();
			// The integer overload of Random.Range excludes the maximum, so waits are 9 to 13
			// seconds.
			yield return new WaitForSeconds(Random.Range(9,14));
		}
	}
	
	/// <summary>
	/// Every HUD update goes through here and does nothing while the text object is missing.
	/// </summary>
	public void ChangeInformationText (string text)
	{
		if(!informationText) return;
		informationText.text = text;
	}
	
	IEnumerator SelectViking ()
	{
		while(true)
		{
			// Slots are laid out again every frame, so they follow screen size changes.
			for(int i = 0; i < 5; i++)
				places[i].pixelInset = new Rect(Screen.width/rect.x - i * (Screen.width/space), Screen.height/rect.y , Screen.width/rect.width,Screen.height/rect.height);
			if(!PauseMenu.isPaused)
			{
				if(Input.GetMouseButtonDown(0))
					for(int i = 0; i < 5; i++)
					{
						if(places[i].texture == null) continue;
						if(!places[i].pixelInset.Contains(Input.mousePosition)) continue;
						PlayButtonClip();
						script.vikings.Add(vikings[i]);
						// The first viking moved to the selector becomes its selection, and its
						// information is shown.
						if(script.vikings.Count == 1) script.selectedViking = 0;
						vikings[i] = null;
						places[i].texture = null;
						vikingCount--;
						ChangeInformationText(script.vikings[script.selectedViking].information);
						// vikingCount was just decremented; compaction is skipped when the cleared
						// slot was the last filled one, e.g. count 3 clearing slot 2.
						if(i != vikingCount)
							FixVikingsArray();					
					}
				if(!isHiding)
				{
					// Start is shown and add hidden when five vikings remain in the slots or the
					// selector list is empty; otherwise the reverse. isHiding suspends this.
					if(vikingCount == 5 || script.vikings.Count == 0)
					{
						addButton.guiTexture.enabled = false;
						startButton.enable = true;
						startButton.guiTexture.enabled = true;
					}
					else
					{
						addButton.guiTexture.enabled = true;
						startButton.guiTexture.enabled = false;
						startButton.enable = false;
					}
				}
			}
			yield return 0;
		}
	}
	
	IEnumerator Delay (int index)
	{
		// The cooldown drains faster by the factor 1 + Viking.pLoad. Bar height is the fraction
		// left times 0.283, e.g. half of a 4 s delay gives 0.1415.
		delay[index] = vikings[index].delay;
		while(delay[index] > 0)
		{
			delay[index] -= Time.deltaTime * (1 + Viking.pLoad);
			float percentage = delay[index]/vikings[index].delay;
			vikingLoadingBars[index].localScale = new Vector3(vikingLoadingBars[index].localScale.x ,percentage * 0.283f, 0);
			yield return 0;
		}
		// Forced to exactly 0, because CanSpawnViking accepts only 0.
		delay[index] = 0;
		if(CanSpawnViking()) StartPos.ShowAll();
	}
	
	IEnumerator SetViking ()
	{
		while(true)
		{
			if(!PauseMenu.isPaused)
			{
				if(Input.GetMouseButtonDown(0))
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hitInfo;
					// The ray reaches 100 units and only hits the pixelAndStartPos layers.
					// StartPos hits try a spawn; any other hit is treated as a Pixel and
					// collected.
					if(Physics.Raycast(ray, out hitInfo, 100f, pixelAndStartPos))
					{
						if(hitInfo.transform.tag == "StartPos")
						{		
							Vector3 direction = Vector3.zero;
							if(CanSpawnViking() && (hitInfo.transform.GetComponent(typeof(StartPos)) as StartPos).CanSpawn(ref direction))
							{
								// A spawn starts the slot's cooldown, charges its cost and hides
								// the start positions.
								SpawnViking(vikings[selectedViking], hitInfo.transform.Find("SpawnPoint").position, direction);
								StartCoroutine( Delay(selectedViking) );
								AddMoney(-vikings[selectedViking].money);
								StartPos.HideAll();
							}
						}
						else
						{
							hitInfo.transform.GetComponent<Pixel>().GetPixel();
						}
					}
				}
			}
			yield return 0;
		}
	}
	
	bool CanSpawnViking ()
	{
		// The selected slot must be filled, affordable and off cooldown.
		if(vikings[selectedViking] == null) return false;
		if(vikings[selectedViking].money > pixels) return false;
		if(delay[selectedViking] != 0) return false;
		return true;
	}
	
	IEnumerator ChooseTargetViking ()
	{
		lastViking = 0;
		selectedViking = 0;
		// Slot 0 starts highlighted. Clicking another slot moves the highlight, greys the old one
		// and re-evaluates the start positions; clicking the current slot is ignored.
		places[0].color = color;
		while(true)
		{
			if(!PauseMenu.isPaused)
				for(int i = 0; i < availableVikings; i++)
				{
					if(i == lastViking) continue;
					if(!places[i].pixelInset.Contains(Input.mousePosition)) continue;
					if(!Input.GetMouseButtonDown(0)) continue;
					selectedViking = i;
					PlayButtonClip();
					places[i].color = color;
					places[lastViking].color = Color.gray;
					lastViking = i;
					if(CanSpawnViking())
						StartPos.ShowAll();
					else
						StartPos.HideAll();
				}
			yield return 0;
		}
	}
	
	public void Pause ()
	{
		PauseMenu.Execute();
	}
}
