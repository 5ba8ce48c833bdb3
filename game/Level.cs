/*
 * LevelScene first sets up an orthographic camera carrying GameUI, then the GUI objects, the
 * VikingSelector and, on level 1 only, three tutorial pages, and calls Board last. Board places
 * everything on a grid through TilePosition, in Tile units, with lanes along x and rows along z.
 * It then links the objects that refer to each other: the deflectors with one another and the
 * dome, and the laser houses with each other and the laser. Enemy is the shared factory, and Mine
 * and Shooter adjust what it returns. Layers carry meaning between files: vikings are on 8,
 * enemies on 9, pixels on 10 and start pads on 11.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A level: the camera with GameUI, the GUI objects that the scripts find by name, the team selection,
// and the board of five lanes with every kind of enemy on it and the finish across the lanes.
public static partial class Game
{
	/// <summary>
	/// This is the width of one grid square in world units, used both for lane spacing and row
	/// spacing.
	/// </summary>
	const float Tile = 1.295f;

	/// <summary>
	/// Lanes are numbered from 1 and lane 1 sits at x 0, so lane 3, row 8 gives (2.59, 0, 10.36).
	/// Rows may be fractional.
	/// </summary>
	static Vector3 TilePosition(int lane, float row)
	{
		return new Vector3((lane - 1) * Tile, 0, row * Tile);
	}

	static void LevelScene(int world, int level)
	{
		// x is 2 * 1.295 + 7.5 = 10.09, which centres the view 7.5 units right of the middle lane
		// at x 2.59. The 90 degree pitch makes the camera look straight down.
		GameObject cam = MainCamera(new Vector3(2 * Tile + 7.5f, 20, 7.7f), new Vector3(90, 0, 0), typeof(AudioSource), typeof(GameUI));
		cam.GetComponent<Camera>().isOrthoGraphic = true;
		// On the 800 by 480 screen Camera's half width is 9 * 800 / 480 = 15, so the view is 30
		// units wide and 18 high.
		cam.GetComponent<Camera>().orthographicSize = 9;
		GameUI ui = cam.GetComponent<GameUI>();
		ui.world = world;
		ui.level = level;
		ui.time = 90;
		ui.startMoney = 100;
		ui.ambientClip = Clip("Ambient", 30);
		ui.music1Clip = Clip("Music1", 60);
		ui.music2Clip = Clip("Music2", 60);
		ui.winClip = Clip("Win", 3);
		ui.loseClip = Clip("Lose", 3);
		ui.places = new GUITexture[6];
		ui.rect = ScreenRect(700, 400, 60, 60);
		ui.space = Screen.width / 70f;
		ui.placeGUI = placeGUI;
		ui.color = Color.white;
		ui.pauseButton = pauseButton;
		// The mask covers layers 10 (pixels) and 11 (start pads): 1024 | 2048 = 3072.
		ui.pixelAndStartPos = 1 << 10 | 1 << 11;
		// The list starts with five null entries, so its Count is already 5 before any viking is
		// chosen.
		ui.vikings = new List<Viking> { null, null, null, null, null };
		ui.vikingLoadingBars = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			GUITexture bar = Make("VikingLoandingBar" + i, typeof(GUITexture)).guiTexture;
			bar.texture = Tex("LoadingBar");
			// The bars step left by 70 pixels each, from bar 0 at x 700 to bar 5 at x 350.
			bar.pixelInset = new Rect(700 - 70 * i, 390, 60, 8);
			ui.vikingLoadingBars[i] = bar.transform;
		}
		GUITexture add = Make("AddViking_GUI", typeof(GUITexture)).guiTexture;
		add.texture = Tex("AddViking");
		ui.startButton = GuiButton("Start_GUI", "Main Camera", "StartGame", new Rect(620, 40, 140, 50)).GetComponent<Button>();
		ui.barObject = Make("StateBar_GUI", typeof(GUITexture)).guiTexture;
		ui.barObject.texture = Tex("GP_Bar00");
		ui.barObject.pixelInset = new Rect(340, 385, 430, 90);
		Make("VikingInformation_GUIText", typeof(GUIText));
		Make("PixelOldParticle", typeof(ParticleSystem));
		GUITexture window = Make("VikingSelectionWindow_GUI", typeof(GUITexture)).guiTexture;
		window.texture = Tex("SelectionWindow");
		window.pixelInset = new Rect(330, 125, 370, 245);

		VikingSelector selector = Make("VikingSelector", typeof(VikingSelector)).GetComponent<VikingSelector>();
		// Each name in GameUI.vikingsResource is loaded as a Viking component. Resources.Load
		// gives null for a name that has no asset or no Viking, and that null stays in the list.
		// This is why VikingAssets must have registered every name first.
		selector.vikings = GameUI.vikingsResource.Select(name => Resources.Load(name, typeof(Viking)) as Viking).ToList();
		selector.columns = 5;
		selector.lines = 3;
		// On the 800 by 480 screen these divisors are 800/340 ≈ 2.35, 480/120 = 4, 800/350 ≈ 2.29
		// and 480/225 ≈ 2.13.
		selector.windowRect = ScreenRect(340, 120, 350, 225);
		selector.space = new Vector2(Screen.width / 70f, Screen.height / 75f);
		selector.sizeX = Screen.width / 64f;
		selector.sizeY = Screen.height / 64f;
		selector.script = ui;
		selector.guiSkin = new GUISkin();
		selector.color = new Color(1, 1, 0.5f);
		selector.button = add;
		selector.rect = ScreenRect(340, 40, 140, 50);
		// GameUI and VikingSelector now refer to each other through their script fields.
		ui.script = selector;
		Make("OldPixel", typeof(Renderer), typeof(AudioSource), typeof(OldPixel)).GetComponent<OldPixel>().audioClip = Clip("OldPixel", 1);

		if (level == 1)
		{
			string[] pictures = { "TutorialWelcome", "TutorialTeam", "TutorialStart" };
			for (int i = 0; i < pictures.Length; i++)
			{
				Tutorial tutorial = Make("Tutorial" + i, typeof(Tutorial)).GetComponent<Tutorial>();
				tutorial.cur = i;
				tutorial.texture = Tex(pictures[i]);
				// Pages 0 and 1 show on entering the level and page 2 when the game starts; cur
				// carries each page's index.
				tutorial.type = i < 2 ? EventType.OnEnteredLevel : EventType.OnGameStarted;
			}
		}
		Board();
	}

	static void Board()
	{
		GameObject starts = Make("StartPos");
		// One start pad per lane at row 0, on layer 11 for GameUI's pixelAndStartPos mask, each
		// with a SpawnPoint half a unit up.
		for (int lane = 1; lane <= 5; lane++)
		{
			GameObject start = Child(starts, lane.ToString(), TilePosition(lane, 0), typeof(StartPos));
			start.tag = "StartPos";
			start.layer = 11;
			Box(start, new Vector3(0, 0.5f, 0), new Vector3(1.2f, 1, 1.2f), false);
			start.GetComponent<StartPos>().direction = Vector3.forward;
			Child(start, "SpawnPoint", new Vector3(0, 0.5f, 0));
		}

		Mine("Mine", 1, 3, false);
		Shooter("ArrowShooter", 1, 6, 0);
		Enemy("Plus", EnemyObj.AttackType.plus, 1, 9, 40);

		EnemyObj floor = Enemy("FloorEnemy", EnemyObj.AttackType.none, 2, 3, 40);
		// FloorEnemy leaves layer 9 for layer 0 and becomes a trigger, so rays masked to the enemy
		// layer pass over it.
		floor.tag = "FloorEnemy";
		floor.gameObject.layer = 0;
		floor.collider.isTrigger = true;
		floor.attack = 10;
		EnemyObj[] deflectors = { Enemy("DeflectorA", EnemyObj.AttackType.deflector, 2, 5, 50), Enemy("DeflectorB", EnemyObj.AttackType.deflector, 3, 5, 50) };
		// TilePosition(2, 6.5) is (1.295, 0, 8.4175), and adding half a tile puts the dome at x
		// 1.9425, between the deflectors in lanes 2 and 3.
		GameObject dome = Make("Dome", TilePosition(2, 6.5f) + new Vector3(Tile / 2, 0, 0), typeof(Renderer));
		Box(dome, new Vector3(0, 1, 0), new Vector3(2.4f, 2, 1.2f), false);
		foreach (EnemyObj deflector in deflectors)
		{
			// Both deflectors get the same array, which holds both of them, and the same dome.
			deflector.deflectors = deflectors;
			deflector.dome = dome;
		}

		Mine("IceMine", 3, 3, true);
		EnemyObj houseA = Enemy("LaserHouseA", EnemyObj.AttackType.laser, 2, 8, 80, typeof(LaserHouseA));
		EnemyObj houseB = Enemy("LaserHouseB", EnemyObj.AttackType.laser, 4, 8, 80, typeof(LaserHouseB));
		houseB.laserHouseA = false;
		// The laser is one tile wide at lane 3, row 8, between the laser houses in lanes 2 and 4
		// on the same row.
		GameObject laser = Make("Laser", TilePosition(3, 8));
		laser.tag = "Laser";
		Box(laser, new Vector3(0, 0.5f, 0), new Vector3(Tile, 1, 0.4f), true);
		// These cross links need the LaserHouseA and LaserHouseB components that the two Enemy
		// calls above added.
		houseA.GetComponent<LaserHouseA>().laser = laser;
		houseA.GetComponent<LaserHouseA>().laserB = houseB.GetComponent<LaserHouseB>();
		houseB.GetComponent<LaserHouseB>().laserA = houseA.GetComponent<LaserHouseA>();

		Shooter("FireArrowShooter", 4, 4, 1);
		Shooter("IceArrowShooter", 5, 4, -1);
		EnemyObj passive = Enemy("PassiveCollision", EnemyObj.AttackType.passiveCollision, 5, 6, 60);
		passive.range = 1.5f;
		passive.coolDown = 1;
		EnemyObj flame = Enemy("FlameEnemy", EnemyObj.AttackType.flame, 5, 9, 60, typeof(Flame));
		flame.transform.parent = Make("FlameBase", flame.transform.position).transform;
		flame.range = 3;
		flame.coolDown = 1;
		flame.GetComponent<Flame>().rayDir = Vector3.back;
		flame.GetComponent<Flame>().vikingLayer = 1 << 8;
		flame.GetComponent<Flame>().killParticle = killParticle;
		Totem totem = Enemy("Totem", EnemyObj.AttackType.totem, 5, 11, 100, typeof(Totem)).GetComponent<Totem>();
		totem.lightningEffect = lightningEffect;
		totem.pentagram = pentagram;
		totem.timeMin = 40;
		totem.timeMax = 60;

		GameObject finish = Make("Finish", TilePosition(3, 12), typeof(FinishTrigger));
		// The finish sits at lane 3 (x 2.59), row 12. Its width is 5 * 1.295 + 1 = 7.475, so it
		// spans from about -1.15 to 6.33, past the outer lanes at 0 and 5.18.
		Box(finish, new Vector3(0, 0.5f, 0), new Vector3(5 * Tile + 1, 1, 1), true);
	}

	/// <summary>
	/// The extra component types are added after Renderer, AudioSource and EnemyObj, so callers can
	/// fetch them from the returned enemy. Attack 8, cool-down 2 and range 4 are defaults that
	/// callers overwrite.
	/// </summary>
	static EnemyObj Enemy(string name, EnemyObj.AttackType type, int lane, float row, int health, params Type[] components)
	{
		GameObject go = Make(name, TilePosition(lane, row), typeof(Renderer), typeof(AudioSource), typeof(EnemyObj));
		foreach (Type component in components)
			go.AddComponent(component);
		go.layer = 9;
		// The box is 1.2 by 1 by 1.2 and raised half a unit, so it rests on the ground.
		Box(go, new Vector3(0, 0.5f, 0), new Vector3(1.2f, 1, 1.2f), false);
		EnemyObj enemy = go.GetComponent<EnemyObj>();
		enemy.attackType = type;
		enemy.maxHealth = health;
		enemy.attack = 8;
		enemy.coolDown = 2;
		enemy.range = 4;
		enemy.breakClip = Clips("Break");
		enemy.getHitClip = Clips("GetHit");
		enemy.attackClip = Clips("EnemyAttack");
		enemy.deactivateOnDestroy = new GameObject[0];
		enemy.breakAnimation = breakAnimation;
		enemy.vikingsLayer = 1 << 8;
		enemy.rends = new[] { go.GetComponent<Renderer>() };
		return enemy;
	}

	static void Mine(string name, int lane, float row, bool ice)
	{
		// A mine gets 10 health, moves to layer 0 so rays masked to layer 9 miss it, and has its
		// collider disabled.
		EnemyObj mine = Enemy(name, EnemyObj.AttackType.mine, lane, row, 10);
		mine.gameObject.layer = 0;
		mine.collider.enabled = false;
		mine.attack = 20;
		mine.ice = ice;
	}

	static void Shooter(string name, int lane, float row, int fireAttack)
	{
		ShootArrows shooter = Enemy(name, EnemyObj.AttackType.arrow, lane, row, 60, typeof(ShootArrows)).GetComponent<ShootArrows>();
		shooter.rayDir = Vector3.back;
		shooter.vikingLayer = 1 << 8;
		shooter.fireAttack = fireAttack;
		shooter.arrows = 2;
		shooter.comboCoolDown = 0.3f;
		// The spawn point sits 0.7 units back along z, the same way as rayDir, toward row 0 where
		// the vikings start.
		Child(shooter.gameObject, "SpawnPoint", new Vector3(0, 0.5f, -0.7f));
	}
}
