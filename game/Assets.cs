/*
 * Builds every prefab as a GameObject assembled from components and passes it to Player.AddAsset,
 * with textures and clips that carry only a name and a length. RegisterAssets is the entry point,
 * and it fills the static fields before the later steps that read them: VikingPrefab copies
 * bombParticle into each viking, and Enemy copies breakAnimation into the ice mine. placeGUI and
 * pauseButton go to AddAsset with a null name and reach a level only through LevelScene, which
 * copies them into GameUI. RegisterAssets therefore has to run before any level scene is built.
 */
using System;
using System.Linq;
using UnityEngine;

// The assets: prefabs under the names that the scripts load, and the prefabs that scene fields point at.
public static partial class Game
{
	/// <summary>
	/// Null until RegisterAssets fills them; the scene builders read them afterwards.
	/// </summary>
	static GUITexture placeGUI;
	static Button pauseButton;
	static Animation breakAnimation;
	static Transform bombParticle, killParticle, lightningEffect, pentagram;

	/// <summary>
	/// Registers the prefab under the name and hands it back, so making, registering and storing a
	/// prefab fit in one expression.
	/// </summary>
	static GameObject Asset(string name, GameObject prefab)
	{
		Player.AddAsset(name, prefab);
		return prefab;
	}

	/// <summary>
	/// Makes an empty object named after the effect, registers it under that same name and returns
	/// its transform for the fields below.
	/// </summary>
	static Transform Effect(string name)
	{
		return Asset(name, Make(name)).transform;
	}

	static void RegisterAssets()
	{
		// These two assets are not GameObjects: a clip of 0.3 seconds and a texture, each stored
		// under its own name.
		Player.AddAsset("ButteonSound_02", Clip("ButteonSound_02", 0.3f));
		Player.AddAsset("GP_Bar01", Tex("GP_Bar01"));
		// These effects only need to exist under their names, and no field here keeps them.
		foreach (string name in new[] { "RainbowBallBase", "sacredGroundTeleport", "Ice", "groundImpact", "FlameMAGE", "FlashRingFlame04", "groundImpactMINE" })
			Effect(name);
		bombParticle = Effect("BombParticle");
		killParticle = Effect("KillParticle");
		lightningEffect = Effect("LightningEffect");
		pentagram = Effect("Pentagram");
		breakAnimation = Make("BreakAnimation", typeof(Animation)).GetComponent<Animation>();
		// Animation.Play() uses the default clip's length as its playing time, so every enemy that
		// shares this animation plays it for 0.6 seconds.
		breakAnimation.clip.length = 0.6f;
		// This asset has no name, and enemies reach it only through the breakAnimation field that
		// Enemy copies.
		Asset(null, breakAnimation.gameObject);
		placeGUI = Asset(null, Make("Place_GUI", typeof(GUITexture))).guiTexture;
		pauseButton = Asset(null, GuiButton("PauseButton_GUI", "Main Camera", "Pause", new Rect(680, 5, 50, 30))).GetComponent<Button>();
		GameObject spawnEffect = Make("SpawnEffect");
		Box(spawnEffect, Vector3.zero, new Vector3(1, 0.2f, 1), false);
		Asset("SpawnEffect", spawnEffect);

		GameObject flame = Make("Flame");
		// Flame holds Fire, which holds a ParticleSystem named Particles; the inner Child call
		// returns Fire, which then becomes the parent of the outer one.
		Child(Child(flame, "Fire", Vector3.zero), "Particles", Vector3.zero, typeof(ParticleSystem));
		Asset("Flame", flame);

		MenuAssets();
		VikingAssets();
		ArrowAndPixelAssets();
		// Enemy puts it at TilePosition(1, 0), which is the origin, with 30 maximum health and
		// attack type none, and this object becomes the Ice_Mine prefab.
		EnemyObj ice = Enemy("Ice_Mine", EnemyObj.AttackType.none, 1, 0, 30);
		Asset("Ice_Mine", ice.gameObject);
	}

	static void MenuAssets()
	{
		EndGame end = Make("CompletedGame_GUI", typeof(AudioSource), typeof(EndGame)).GetComponent<EndGame>();
		Set(end, "counting", Clip("Counting", 3));
		Set(end, "star", Clip("Star", 0.5f));
		// Each of these names is both the texture's name and the EndGame field that Set fills with
		// it.
		string[] ratings = { "emptyPixels", "onePixel", "twoPixel", "threePixel", "fourPixel", "fullPixels" };
		foreach (string rating in ratings)
			Set(end, rating, Tex(rating));
		Set(end, "guiStyle", new GUIStyle());
		Asset("CompletedGame_GUI", end.gameObject);

		PauseMenu pause = Make("MenuPrefab", typeof(AudioSource), typeof(PauseMenu)).GetComponent<PauseMenu>();
		pause.guiStyle = new GUIStyle();
		pause.menuTextureEmpty = Tex("PauseMenu");
		Asset("MenuPrefab", pause.gameObject);

		HideButton hide = Make("HideButton_GUI", typeof(GUITexture), typeof(HideButton)).GetComponent<HideButton>();
		hide.normal = Tex("Hide");
		hide.hover = Tex("HideHover");
		hide.rect = ScreenRect(500, 40, 100, 50);
		Asset("HideButton_GUI", hide.gameObject);

		// DamageText is registered without a name. It reaches the game only as the prefab of the
		// pool named Texts, the name that AnimateDamage looks up.
		GameObject text = Asset(null, Make("DamageText", typeof(GUIText), typeof(AnimateDamage)));
		SpawnPool pool = Make("_PoolManager", typeof(SpawnPool)).GetComponent<SpawnPool>();
		pool.poolName = "Texts";
		pool.prefab = text;
		Asset("_PoolManager", pool.gameObject);

		SwitchButton sound = Make("Sound_GUI", typeof(GUITexture), typeof(SwitchButton)).GetComponent<SwitchButton>();
		sound.normal = Tex("Sound");
		sound.normal2 = Tex("SoundOn");
		sound.normal3 = Tex("SoundOff");
		sound.rect = ScreenRect(740, 5, 50, 30);
		Asset("Sound_GUI", sound.gameObject);

		HurryUpText hurry = Make("HurryUpText", typeof(GUITexture), typeof(HurryUpText)).GetComponent<HurryUpText>();
		hurry.guiTexture.texture = Tex("HurryUp");
		// pixelInset is in plain pixels, unlike the ScreenRect divisors that the buttons above
		// use.
		hurry.guiTexture.pixelInset = new Rect(250, 200, 300, 80);
		hurry.appearSpeed = 1;
		hurry.fadeSpeed = 0.5f;
		hurry.waitTime = 2;
		Asset("HurryUpText", hurry.gameObject);
	}

	// The vikings of GameUI.vikingsResource, with the type, element and figures that their names say.
	static void VikingAssets()
	{
		// After the element come health, attack, money (shown as Pixels in the information text)
		// and target distance. Only the bow vikings have a target distance above 1.
		VikingPrefab("_1AxeViking", VikingType.Melee, Element.None, 100, 10, 20, 1);
		VikingPrefab("_AxeShieldViking", VikingType.Melee, Element.None, 150, 10, 30, 1);
		VikingPrefab("_1SwordViking", VikingType.Melee, Element.None, 100, 12, 25, 1);
		VikingPrefab("_2AxeViking", VikingType.Melee, Element.None, 100, 20, 35, 1);
		VikingPrefab("_2SwordViking", VikingType.Melee, Element.None, 100, 24, 40, 1);
		VikingPrefab("_BombViking", VikingType.Bomb, Element.None, 50, 0, 40, 1);
		VikingPrefab("_BowViking(+3)", VikingType.Bow, Element.None, 80, 10, 35, 3);
		VikingPrefab("_BowViking(Fire)", VikingType.Bow, Element.Fire, 80, 12, 40, 2);
		VikingPrefab("_BowViking(Ice)", VikingType.Bow, Element.Ice, 80, 10, 40, 2);
		VikingPrefab("_FireMageViking", VikingType.Mage, Element.Fire, 70, 15, 50, 1);
		VikingPrefab("_IceMageViking", VikingType.Mage, Element.Ice, 70, 15, 50, 1);
		VikingPrefab("_PixlatorViking", VikingType.Pixlator, Element.None, 60, 0, 30, 1);
		VikingPrefab("_ShieldViking", VikingType.Shield, Element.None, 300, 0, 30, 1);
		VikingPrefab("_SwordShieldViking", VikingType.Melee, Element.None, 150, 12, 35, 1);
	}

	static void VikingPrefab(string name, VikingType type, Element element, int health, int attack, int money, float targetDistance)
	{
		GameObject go = Make(name, typeof(AudioSource), typeof(Animation), typeof(Viking));
		go.tag = "Viking";
		// Enemies look for vikings with the mask 1 << 8, which selects layer 8. The vikings' own
		// masks below select layer 9, where Enemy puts enemies.
		go.layer = 8;
		Box(go, Vector3.zero, Vector3.one, false);
		Child(go, "Renderer", Vector3.zero, typeof(Renderer));
		// The Animation indexer creates a state on first use, so these lines define the Attack and
		// Die states along with their playing lengths.
		go.GetComponent<Animation>()["Attack"].length = 0.3f;
		go.GetComponent<Animation>()["Die"].length = 0.5f;
		Viking viking = go.GetComponent<Viking>();
		// This chained assignment makes all four fields hold the same one-element array from
		// Clips(name), so they share a single clip object.
		viking.spawnClips = viking.talkClips = viking.deadClip = viking.attackClip = Clips(name);
		viking.getHitClip = viking.laserClip = viking.efectClip = Clips(name + "Hit");
		viking.animations = new Animations { walkAnimation = "Walk", dieAnimation = "Die", attackAnimation = "Attack" };
		viking.vikingType = type;
		viking.element = element;
		viking.health = health;
		viking.attack = attack;
		viking.money = money;
		viking.delay = 3;
		viking.targetDistance = targetDistance;
		viking.tileSize = Tile;
		viking.direction = Vector3.forward;
		viking.enemyLayerMask = viking.deflectorAndEnemyMask = 1 << 9;
		viking.texture = Tex(name);
		// Trim strips the leading underscore. For _1AxeViking with 100, 10 and 20 this gives
		// "1AxeViking", then Health: 100, Attack: 10 and Pixels: 20 on separate lines.
		viking.information = name.Trim('_') + "\nHealth: " + health + "\nAttack: " + attack + "\nPixels: " + money;
		viking.bombParticle = bombParticle;
		viking.start = true;
		// Only bow vikings get a Bow child holding ArrowSpawnPoint, 0.3 up and 0.3 forward. The
		// other types leave arrowSpawnPoint unset.
		if (type == VikingType.Bow)
			viking.arrowSpawnPoint = Child(Child(go, "Bow", Vector3.zero), "ArrowSpawnPoint", new Vector3(0, 0.3f, 0.3f)).transform;
		Asset(name, go);
	}

	static void ArrowAndPixelAssets()
	{
		string[] vikingArrows = { "VikingArrow", "Viking_fireArrow", "Viking_IceArrow" };
		string[] enemyArrows = { "EnemyArrow_Normal", "EnemyArrow_Fire", "EnemyArrow_Ice" };
		// The loop index also serves as the element. The names are in None, Fire, Ice order, so
		// (Element)i gives None for VikingArrow, Fire for Viking_fireArrow and Ice for
		// Viking_IceArrow.
		for (int i = 0; i < 3; i++)
		{
			VikingArrow vikingArrow = Make(vikingArrows[i], typeof(VikingArrow)).GetComponent<VikingArrow>();
			vikingArrow.element = (Element)i;
			vikingArrow.enemyLayer = 1 << 9;
			Asset(vikingArrows[i], vikingArrow.gameObject);

			Arrow arrow = Make(enemyArrows[i], typeof(Arrow)).GetComponent<Arrow>();
			arrow.tag = "Arrow";
			arrow.time = 1;
			arrow.height = 0.2f;
			arrow.upSpeed = (float)Math.PI;
			Box(arrow.gameObject, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), true);
			Asset(enemyArrows[i], arrow.gameObject);
		}
		foreach (PixelType type in Enum.GetValues(typeof(PixelType)))
		{
			// The first letter of the enum name is upper-cased, so a value spelled abc would give
			// Pixel_Abc.
			string name = "Pixel_" + char.ToUpper(type.ToString()[0]) + type.ToString().Substring(1);
			Pixel pixel = Make(name, typeof(AudioSource), typeof(Pixel)).GetComponent<Pixel>();
			pixel.tag = "Pixel";
			// Layer 10 is one of the two layers in GameUI's pixelAndStartPos mask.
			pixel.gameObject.layer = 10;
			pixel.type = type;
			// Each pixel gets its own PixelCollect clip object of 0.5 seconds.
			pixel.audioClip = Clip("PixelCollect", 0.5f);
			Box(pixel.gameObject, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f), false);
			Child(pixel.gameObject, "Renderer", Vector3.zero, typeof(Renderer));
			Asset(name, pixel.gameObject);
		}
	}
}
