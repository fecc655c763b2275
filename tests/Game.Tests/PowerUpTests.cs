using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PowerUpTests : GameTest
{
	/// <summary>
	/// The title scene's system objects and a first launch's save (with the saved values given), then the stage
	/// through the loading screen, to the end of its intro zoom.
	/// </summary>
	internal static void StartStage(string strStage, params (string, int)[] tSaved)
	{
		Load("TitleScreen");
		Host.Step();
		foreach ((string strKey, int nValue) in tSaved)
		{
			PlayerPrefsWrapper.SetIntSecure(strKey, nValue);
		}
		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", strStage);
		Application.LoadLevel("LoadingScreen");
		Assert.True(Host.RunUntilScene("GUIpanel", 10f));
		Host.Wait(4f);
	}

	/// <summary>
	/// The monsters walking the stage, in the order they came.
	/// </summary>
	internal static List<Monster> Monsters()
	{
		List<MonsterManager.CMonsterDistPair> vPairs = new List<MonsterManager.CMonsterDistPair>();
		MonsterManager.instance.GetMonstersInRange(ref vPairs, Vector3.zero, 100f);
		return vPairs.ConvertAll(p => p.m_COObj);
	}

	internal static bool Alive(Monster m)
	{
		return Monsters().Contains(m);
	}

	/// <summary>
	/// Waits until the next monster has walked onto the screen and a tower's shots kill it there.
	/// </summary>
	internal static Monster KillNextMonster()
	{
		for (int i = 0; i < 600 && !Monsters().Exists(m => m.transform.position.z > -2.5f); ++i)
		{
			Host.Step();
		}
		Monster coMonster = Monsters().Find(m => m.transform.position.z > -2.5f);
		coMonster.Hit(1000f);
		return coMonster;
	}

	static GUIButtonPowerUp Button
	{
		get { return PowerUpManager.singleton._Button; }
	}

	static float Money
	{
		get { return float.Parse(Host.Find("TextMoney").GetComponent<TextMesh>().text); }
	}

	/// <summary>
	/// A carrier killed, its pickup tapped where it landed.
	/// </summary>
	static void TakePowerUp(string strPickup)
	{
		Host.Wait(1.2f);
		Assert.True(Shown(strPickup));
		Host.Tap(strPickup);
		Host.Wait(1f);
	}

	[Fact]
	public void AKilledCarriersPickupIsTakenByATapAndFillsTheButton()
	{
		StartStage("Stage1.0");
		Host.Tap("GUIButtonPlay");
		Assert.False(Shown("BtnPowerUp"));
		KillNextMonster();
		Host.Wait(1.2f);
		Assert.True(Shown("PowerUps/PowerUpStormCloud(Clone)"));
		Assert.False(Shown("BtnPowerUp"));

		Host.Tap("PowerUpStormCloud(Clone)");
		Host.Wait(1f);
		Assert.False(Shown("PowerUpStormCloud(Clone)"));
		Assert.True(Shown("BtnPowerUp"));
		Assert.Equal(new Vector2(0.8125f, 0.6875f), Button._COFastGUI.UvStart);

		// The second one waits behind it; a short drag only springs the button back with the hint.
		KillNextMonster();
		TakePowerUp("PowerUpTornado(Clone)");
		Assert.Equal(PowerUpStage.EPowerUp.STORM_CLOUD, Button.ActivePowerUp.PowerUpType);
		Vector3 vButton = Host.ScreenPointOf(Host.Find("BtnPowerUp"));
		Host.DragBetween(vButton, vButton + new Vector3(-10, 30, 0));
		Assert.True(Shown("BtnPowerUp/PowerUpHint"));
		Host.Wait(1f);
		Assert.False(Shown("BtnPowerUp/PowerUpHint"));
		Assert.Equal(PowerUpStage.EPowerUp.STORM_CLOUD, Button.ActivePowerUp.PowerUpType);

		Host.Drag("BtnPowerUp", "GemsPool");
		Assert.True(Shown("StormCloud(Clone)/Cloud"));
		Assert.Equal(PowerUpStage.EPowerUp.TORNADO, Button.ActivePowerUp.PowerUpType);
		Assert.Equal(new Vector2(0.90625f, 0.5f), Button._COFastGUI.UvStart);

		// A restart takes them all away.
		Host.Tap("GUIButtonPause");
		Host.Wait(0.5f);
		Host.Tap("ButtonRestart");
		Host.Wait(0.5f);
		Host.Tap("YES");
		Host.Wait(1f);
		Assert.False(Shown("BtnPowerUp"));
		Assert.False(Shown("StormCloud(Clone)/Cloud"));
	}

	[Fact]
	public void ALandedPickupDriftsOnlyASmallStep()
	{
		StartStage("Stage1.0");
		Host.Tap("GUIButtonPlay");
		KillNextMonster();
		Host.Wait(1.1f);
		Transform coPickup = Host.Find("PowerUpStormCloud(Clone)").transform;
		Vector3 vLanded = coPickup.position;
		// Halfway through the drift: no second hop.
		Host.Wait(0.4f);
		Assert.InRange(Vector3.Distance(vLanded, coPickup.position), 0f, 0.1f);
	}

	[Fact]
	public void TheStormCloudStrikesTheMonstersUnderItAndTiltSteersIt()
	{
		StartStage("Stage1.0");
		Host.Tap("GUIButtonPlay");
		KillNextMonster();
		TakePowerUp("PowerUpStormCloud(Clone)");
		Input.acceleration = new Vector3(0, 0, -1);

		// Wounded by the towers, the next monster walks under the cloud at the gems pool.
		Monster m = Monsters()[0];
		m.Hit(25f);
		float fMoney = Money;
		Host.Drag("BtnPowerUp", "GemsPool");
		StormCloud coCloud = UnityEngine.Object.FindObjectOfType(typeof(StormCloud)) as StormCloud;
		AudioSource coThunder = coCloud.GetComponent<AudioSource>();
		bool bThunder = false;
		for (int i = 0; i < 300 && Alive(m); ++i)
		{
			Host.Step();
			bThunder |= coThunder.isPlaying;
		}
		Assert.False(Alive(m));
		Assert.True(bThunder);
		Assert.Equal(fMoney + 5f, Money);

		// Tipped to the right, the cloud drifts right; level again, it stays.
		float fX = coCloud.transform.position.x;
		Input.acceleration = new Vector3(0.5f, 0, -0.87f);
		Host.Wait(1f);
		Assert.True(coCloud.transform.position.x > fX + 0.3f);
		Input.acceleration = new Vector3(0, 0, -1);
		Host.Wait(0.5f);
		fX = coCloud.transform.position.x;
		Host.Wait(1f);
		Assert.Equal(fX, coCloud.transform.position.x, 1);

		// Its time up, it goes and the button may start another.
		Host.Wait(10f);
		Assert.False(Shown("StormCloud(Clone)/Cloud"));
	}

	[Fact]
	public void TheTornadoCarriesTheMonstersOff()
	{
		StartStage("Stage1.0");
		Host.Tap("GUIButtonPlay");
		KillNextMonster();
		KillNextMonster();
		TakePowerUp("PowerUpTornado(Clone)");
		Assert.Equal(PowerUpStage.EPowerUp.TORNADO, Button.ActivePowerUp.PowerUpType);

		// The next wave's first monster meets the tornado on its way to the gems.
		Host.Tap("GUIButtonPlay");
		Monster m = null;
		for (int i = 0; i < 300 && m == null; ++i)
		{
			Host.Step();
			m = Monsters().Count > 0 ? Monsters()[0] : null;
		}
		float fMoney = Money;
		Host.Drag("BtnPowerUp", "PathMonsters/Node1");
		Assert.True(Shown("Tornado(Clone)"));
		for (int i = 0; i < 300 && Alive(m); ++i)
		{
			Host.Step();
		}
		Assert.False(Alive(m));
		float fY = m.transform.position.y;
		Host.Wait(0.5f);
		Assert.True(m.transform.position.y > fY + 0.3f);
		Assert.Equal(fMoney + 5f, Money);
		Host.Wait(2f);
		Assert.True(m == null);
		Assert.Equal(10, GameStatus.instance.CurrentLife);
	}

	[Fact]
	public void UpgradeAllStartsTheNextLevelOfEveryTowerForFree()
	{
		StartStage("Stage1.0");
		Host.Drag("BtnTowerCannon", "TowerPlace3");
		Host.Drag("BtnTowerCannon", "TowerPlace4");
		Assert.Equal(2, TowerManager.instance.NumTowers);
		Host.Tap("GUIButtonPlay");
		KillNextMonster();
		KillNextMonster();
		// The next wave's first monster carries it.
		Host.Wait(1f);
		Host.Tap("GUIButtonPlay");
		KillNextMonster();
		TakePowerUp("PowerUpUpgradeAllTowers(Clone)");
		Assert.Equal(new Vector2(0.625f, 0.6875f), Button._COFastGUI.UvStart);

		float fMoney = Money;
		Host.Drag("BtnPowerUp", "TowerPlace4");
		Assert.Equal(fMoney, Money);
		Assert.True(TowerManager.instance.Towers.TrueForAll(t => t.TowerState == Tower.ETowerState.TOWER_UPGRADING));
		Assert.False(Shown("BtnPowerUp"));
		Host.Wait(3f);
		Assert.True(TowerManager.instance.Towers.TrueForAll(t => t.TowerState == Tower.ETowerState.TOWER_ACTIVE && t.Range == 1.5f));
	}

	[Fact]
	public void TheSlowCloudSlowsTheMonstersInIt()
	{
		StartStage("Stage1.0");
		Host.Tap("GUIButtonPlay");
		KillNextMonster();
		KillNextMonster();
		// The next wave's second monster carries it.
		Host.Wait(1f);
		Host.Tap("GUIButtonPlay");
		KillNextMonster();
		KillNextMonster();
		TakePowerUp("PowerUpSlowCloud(Clone)");
		Assert.Equal(new Vector2(0.8125f, 0.5f), Button._COFastGUI.UvStart);

		// It drifts from the gems pool over the path, where the next monster walks at three quarters of its speed.
		Host.Drag("BtnPowerUp", "GemsPool");
		SlowCloud coCloud = UnityEngine.Object.FindObjectOfType(typeof(SlowCloud)) as SlowCloud;
		Monster m = Monsters()[0];
		for (int i = 0; i < 300 && Flat(m.transform.position - coCloud.transform.position) > 0.4f; ++i)
		{
			Host.Step();
		}
		float fDist = m.SplinePos * m.Spline.MaxDistance;
		Host.Wait(0.3f);
		Assert.InRange((m.SplinePos * m.Spline.MaxDistance - fDist) / 0.3f / m._Speed, 0.7f, 0.8f);
		Host.Wait(10f);
		Assert.True(coCloud == null);
	}

	static float Flat(Vector3 v)
	{
		v.y = 0f;
		return v.magnitude;
	}
}
