/*
 * These tests play fights on scene 4 by placing vikings and enemy blocks straight onto the board's
 * grid, then advancing simulated seconds and judging by which named objects are gone, how many
 * clones of an effect exist, and health values. Lane and row are turned into world x and z with a
 * cell size of 1.295, lane 1 being x = 0. Each test starts from Board, which loads the scene and
 * waits a tenth of a second before anything is placed, so the level's own enemies are already
 * there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Vikings and enemies on Level2's board, each viking sent as GameUI.SpawnViking sends it.
public class FightTests
{
	/// <summary>
	/// Worked example: lane 4, row 1 gives x = 3 * 1.295 = 3.885, y = 0.5 and z = 1.295. The
	/// direction is set after instantiating because the prefab's own value is not relied on.
	/// </summary>
	static Viking Spawn(string name, int lane, float row)
	{
		Viking prefab = (Viking)Resources.Load(name, typeof(Viking));
		Viking viking = (Viking)Object.Instantiate(prefab, new Vector3((lane - 1) * 1.295f, 0.5f, row * 1.295f), prefab.transform.rotation);
		viking.direction = Vector3.forward;
		return viking;
	}

	/// <summary>
	/// Ice_Mine copies serve as plain blocks, placed at ground height on the same lane/row grid as
	/// the vikings.
	/// </summary>
	static EnemyObj Block(int lane, float row)
	{
		return (EnemyObj)Object.Instantiate(Resources.Load("Ice_Mine", typeof(EnemyObj)), new Vector3((lane - 1) * 1.295f, 0, row * 1.295f), Quaternion.identity);
	}

	static EnemyObj Enemy(string name)
	{
		return GameObject.Find(name).GetComponent(typeof(EnemyObj)) as EnemyObj;
	}

	static bool Gone(string name)
	{
		return GameObject.Find(name) == null;
	}

	/// <summary>
	/// Each GameObject made through the public constructor gets exactly one Transform first, so
	/// counting transforms by name counts objects by name.
	/// </summary>
	static int Count(string name)
	{
		return (Object.FindObjectsOfType(typeof(Transform)) as Transform[]).Count(t => t.name == name);
	}

	static void Board()
	{
		Play.Start(4, "wait 0.1");
	}

	[Fact]
	public void MeleeAndBombVikingsBreakWhatIsInFrontOfThem()
	{
		Board();
		Viking melee = Spawn("_2AxeViking", 1, 4);
		Spawn("_BombViking", 4, 1);
		Play.Step(8);
		Assert.True(Gone("ArrowShooter") && Gone("FireArrowShooter"));
		Assert.True(melee.health < 100);
		Assert.True(Gone("_BombViking(Clone)"));
		Assert.Equal(1, Count("BombParticle(Clone)"));
	}

	[Fact]
	public void BowsShootPlainFireAndIceArrows()
	{
		Board();
		Spawn("_BowViking(+3)", 1, 3);
		Spawn("_BowViking(Fire)", 4, 1);
		Spawn("_BowViking(Ice)", 5, 1);
		Play.Step(1.5f);
		string[] arrows = (Object.FindObjectsOfType(typeof(VikingArrow)) as VikingArrow[]).Select(a => a.name).Distinct().OrderBy(n => n).ToArray();
		Assert.Equal(new[] { "Viking_fireArrow(Clone)", "Viking_IceArrow(Clone)", "VikingArrow(Clone)" }, arrows);
		Play.Step(0.5f);
		Assert.True(Count("Ice(Clone)") > 0);
		Play.Step(10);
		Assert.True(Gone("ArrowShooter"));
	}

	[Fact]
	public void MagesStrikeOnFourSidesIceFreezingAndFireBurning()
	{
		Board();
		// The four blocks sit in front of, left of, right of and behind lane 3 row 0, where the
		// ice mage is placed next.
		EnemyObj[] blocks = { Block(3, 1), Block(2, 0), Block(4, 0), Block(3, -1) };
		Spawn("_IceMageViking", 3, 0);
		Play.Step(0.2f);
		Assert.Equal(4, Count("groundImpact(Clone)"));
		Assert.True(blocks.All(b => b.freezed));
		Play.Step(3);
		// Destroyed objects compare equal to null through Object's == operator, so this checks all
		// four blocks were destroyed.
		Assert.True(blocks.All(b => b == null));
		Spawn("_FireMageViking", 2, 3.5f);
		Play.Step(0.7f);
		Assert.False(Enemy("DeflectorA").freezed);
		Assert.Equal(1, Count("FlameMAGE(Clone)"));
	}

	[Fact]
	public void TeleporterFightsDeflectorsAndJumpsOverOtherEnemies()
	{
		Board();
		Viking teleporter = Spawn("_1AxeViking", 2, 3.5f);
		// The type is switched right after spawning, before any frame has run with the original
		// type.
		teleporter.vikingType = VikingType.Teleporter;
		Play.Step(8);
		Assert.True(Gone("DeflectorA"));
		Play.Step(5);
		Assert.False(Gone("LaserHouseA"));
		// Worked example: 8 * 1.295 + 0.6 = 10.96, so the teleporter must end beyond that z.
		Assert.True(teleporter.transform.position.z > 8 * 1.295f + 0.6f);
		Assert.Equal(2, Count("sacredGroundTeleport(Clone)"));
	}

	[Fact]
	public void ShieldHoldsItsGroundAndPixlatorThrowsPixels()
	{
		Board();
		Viking shield = Spawn("_ShieldViking", 1, 4);
		Viking pixlator = Spawn("_PixlatorViking", 2, 1);
		// The yaw is checked straight after instantiation, before any step.
		Assert.Equal(270, pixlator.transform.eulerAngles.y);
		Play.Step(4);
		float z = shield.transform.position.z;
		Play.Step(10);
		Assert.Equal(z, shield.transform.position.z);
		Assert.False(Gone("ArrowShooter"));
		Assert.True(shield.health < 300);
		Assert.NotEqual(0, Count("RainbowBallBase(Clone)"));
		GameObject[] pixels = GameObject.FindGameObjectsWithTag("Pixel");
		Assert.NotEmpty(pixels);
		Vector3 ahead = pixlator.transform.position + Vector3.forward * 1.295f;
		// Only x and z are compared, against the cell one row ahead of the pixlator. For lane 2
		// row 1, that is (1.295, 2.59).
		Assert.All(pixels, p => Assert.Equal(new Vector2(ahead.x, ahead.z), new Vector2(p.transform.position.x, p.transform.position.z)));
	}

	[Fact]
	public void ALaserKillsAVikingThatWalksIntoIt()
	{
		Board();
		Spawn("_1AxeViking", 3, 6);
		Play.Step(4);
		Assert.True(Gone("_1AxeViking(Clone)"));
	}

	[Fact]
	public void ShootersLobArrowsThatHurtBurnAndFreeze()
	{
		Board();
		Viking[] shields = { Spawn("_ShieldViking", 1, 3.5f), Spawn("_ShieldViking", 4, 1), Spawn("_ShieldViking", 5, 1) };
		HashSet<string> arrows = new HashSet<string>();
		// One hundred twenty zero-second steps are sampled one by one, because arrows are
		// collected by tag at every step rather than only at the end.
		for (int frame = 0; frame < 120; frame++)
		{
			Play.Step(0);
			arrows.UnionWith(GameObject.FindGameObjectsWithTag("Arrow").Select(a => a.name));
		}
		Assert.Equal(new[] { "EnemyArrow_Fire(Clone)", "EnemyArrow_Ice(Clone)", "EnemyArrow_Normal(Clone)" }, arrows.OrderBy(n => n));
		Assert.True(shields.All(s => s.health < 300));
		Assert.Equal(1, Count("Ice(Clone)"));
	}

	[Fact]
	public void FloorEnemyPassiveCollisionAndFlameHurtVikingsNearThem()
	{
		Board();
		Viking floor = Spawn("_ShieldViking", 2, 2.5f);
		Viking passive = Spawn("_ShieldViking", 5, 5);
		Viking flame = Spawn("_ShieldViking", 5, 7.2f);
		Play.Step(3);
		// The floor enemy's hit comes out to exactly 10 from the shield viking's 300.
		Assert.Equal(290, floor.health);
		Assert.True(passive.health < 300);
		Assert.True(flame.health < 300);
		Assert.Equal(1, Count("Flame(Clone)"));
		Enemy("PassiveCollision").Freeze(-10);
		int health = passive.health;
		Play.Step(2);
		Assert.True(passive.health < health);
	}

	[Fact]
	public void TheDefenceBuffIsTakenOnceFromFloorAndFireHits()
	{
		Board();
		// pDef is static, and Fresh puts it back to 0 before each test, so setting it here affects
		// only this test.
		Viking.pDef = 3;
		Viking viking = Spawn("_ShieldViking", 2, 2.5f);
		Play.Step(3);
		// Worked example: the floor hit of 10 minus a defence of 3 leaves 7, so 300 becomes 293.
		// The fire hit of 10 then also loses 3, so 293 becomes 286.
		Assert.Equal(293, viking.health);
		viking.GetHitFromFire(10);
		Assert.Equal(286, viking.health);
	}

	[Fact]
	public void MinesBlastAndIceMinesLockAVikingInIce()
	{
		Board();
		Viking blasted = Spawn("_1AxeViking", 1, 2.5f);
		Viking frozen = Spawn("_1AxeViking", 3, 2.5f);
		// Freeze(0) is called on Mine before the first step; both mines are then expected gone
		// within a second.
		Enemy("Mine").Freeze(0);
		Play.Step(1);
		Assert.Equal(80, blasted.health);
		Assert.True(Gone("Mine") && Gone("IceMine"));
		Assert.Equal(1, Count("FlashRingFlame04(Clone)"));
		Assert.Equal(3, Count("Ice_Mine(Clone)"));
		float z = frozen.transform.position.z;
		Play.Step(2);
		// A viking locked in ice keeps its z over the next two seconds.
		Assert.Equal(z, frozen.transform.position.z);
	}

	[Fact]
	public void DeflectorsGuardTheDomeAndAFallenLaserHouseTakesTheLaser()
	{
		Board();
		Spawn("_2SwordViking", 2, 3.5f);
		Play.Step(4);
		Assert.True(Gone("DeflectorA"));
		Assert.False(Gone("Dome"));
		Spawn("_2SwordViking", 3, 3.5f);
		Spawn("_2SwordViking", 4, 6);
		Play.Step(5);
		Assert.True(Gone("DeflectorB") && Gone("Dome"));
		Assert.True(Gone("LaserHouseB") && Gone("Laser"));
	}

	[Fact]
	public void PlusEnemyGivesASixthViking()
	{
		Board();
		Spawn("_2SwordViking", 1, 7);
		Play.Step(4);
		Assert.True(Gone("Plus"));
		// Breaking Plus must add a sixth entry to the team, whose texture shows in place 5, and
		// switch the bar texture to GP_Bar01.
		Assert.Equal(6, GameUI.thisScript.vikings.Count);
		Assert.Equal(GameUI.thisScript.vikings[5].texture, GameUI.thisScript.places[5].texture);
		Assert.Equal("GP_Bar01", GameUI.thisScript.barObject.texture.name);
	}

	[Fact]
	public void TotemLightningStrikesEveryVikingOnceTheGameHasStarted()
	{
		// Unlike Board, this start picks a team and presses Start, which the lightning needs.
		Play.Start(4, Play.TeamAndStart);
		Viking viking = Spawn("_ShieldViking", 2, 1);
		Play.Step(63);
		Assert.True(viking == null);
		Assert.Equal(1, Count("Pentagram(Clone)"));
		Assert.Equal(1, Count("LightningEffect(Clone)"));
	}
}
