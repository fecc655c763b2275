using UnityEngine;
using Xunit;

/// <summary>
/// Towers on Stage1.0: built from the bar, shooting, their menu, upgrade, sale, and research in the brain tower.
/// </summary>
public class TowerTests : GameTest
{
	const string CANNON = "TowerCannon(Clone)";

	/// <summary>
	/// Stage1.0 loaded through the loading screen (GUIpanel first, then the stage), run past the intro zoom; 100 money.
	/// </summary>
	static void StartStage()
	{
		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Stage1.0");
		Load("LoadingScreen");
		Host.Wait(5);
	}

	static int Drawn(string strPath)
	{
		return Host.ScreenLines().FindAll(s => s == strPath || s.EndsWith("/" + strPath) || s.StartsWith(strPath + ": ") || s.Contains("/" + strPath + ": ")).Count;
	}

	[Fact]
	public void DraggingATowerFromTheBarOntoAFreePlaceBuildsItForItsCost()
	{
		StartStage();
		Assert.Equal("100", Text("TextMoney"));
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Assert.Equal("50", Text("TextMoney"));
		Assert.Equal(1, Drawn(CANNON));
		Vector3 vTower = Host.Find(CANNON).transform.position, vPlace = Host.Find("TowerPlace1").transform.position;
		Assert.Equal(new Vector2(vPlace.x, vPlace.z), new Vector2(vTower.x, vTower.z));

		// A taken place takes no second tower, and nothing is paid.
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Assert.Equal("50", Text("TextMoney"));
		Assert.Equal(1, Drawn(CANNON));

		// The first tower built on the animated place wakes its decoration.
		Assert.Equal(0, Drawn("Deco"));
		Host.Drag("BtnTowerCannon", "TowerPlaceAnim");
		Assert.Equal("0", Text("TextMoney"));
		Assert.Equal(2, Drawn(CANNON));
		Assert.Equal(1, Drawn("Deco"));

		// Too little money: the button is greyed and a drag builds nothing.
		Assert.Equal(1, Drawn("BtnTowerCannon/Tower-off"));
		Host.Drag("BtnTowerCannon", "TowerPlace2");
		Assert.Equal("0", Text("TextMoney"));
		Assert.Equal(2, Drawn(CANNON));
	}

	[Fact]
	public void ABuiltTowerShootsAMonsterInRangeAndTheKillPaysAndCounts()
	{
		StartStage();
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Assert.Equal(0, GameStatus.instance.MonstersPoints);
		Host.Wait(10);
		// One kill of the first wave: its money (5), and its points on the results.
		Assert.Equal("55", Text("TextMoney"));
		Assert.Equal(50, GameStatus.instance.MonstersPoints);
	}

	[Fact]
	public void TappingATowerShowsItsRangeAndTheSellButtonWithTheRefund()
	{
		StartStage();
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Host.Wait(2.5f);
		Assert.Equal(0, Drawn(CANNON + "/Range"));
		Assert.Equal(0, Drawn("BtnSell"));

		Host.Tap(CANNON);
		Assert.Equal(1, Drawn(CANNON + "/Range"));
		Assert.Equal(1, Drawn("MenuTowerSelect/BtnSell"));
		Assert.Equal(1, Drawn("BtnSell/Ring"));
		Assert.Equal("40", Text("BtnSell/Price"));

		// A tap beside the tower closes the menu.
		Host.Tap("TowerPlace2");
		Host.Wait(1.5f);
		Assert.Equal(0, Drawn("BtnSell"));
		Assert.Equal(0, Drawn(CANNON + "/Range"));
	}

	[Fact]
	public void ASecondTapOnTheSelectedTowerBuysTheUpgradeWhichEndsAfterItsTime()
	{
		StartStage();
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Transform coRange = Host.Find(CANNON + "/Range").transform;
		float fRangeScale = coRange.localScale.x;

		// The tap that opens the menu buys nothing.
		Host.Tap(CANNON);
		Assert.Equal("50", Text("TextMoney"));
		Host.Wait(0.3f);
		Host.Tap(CANNON);
		Assert.Equal("10", Text("TextMoney"));
		Assert.Equal(1, Drawn("IconUpgrade(Clone)"));
		Assert.Equal("40", Text("IconUpgrade(Clone)/Price"));

		Host.Wait(2.2f);
		Assert.Equal(0, Drawn("IconUpgrade(Clone)"));
		Assert.Equal(fRangeScale * 1.5f / 1.3f, coRange.localScale.x, 3);
		Host.Tap(CANNON);
		Assert.Equal("70", Text("BtnSell/Price"));

		// The next level costs 60: not bought with 10.
		Host.Wait(0.3f);
		Host.Tap(CANNON);
		Assert.Equal("10", Text("TextMoney"));
		Assert.Equal(0, Drawn("IconUpgrade(Clone)"));
	}

	[Fact]
	public void HoldingTheSellButtonPaysBackTheRefundAndFreesThePlace()
	{
		StartStage();
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Host.Tap(CANNON);
		Host.Wait(0.3f);

		// Let go too soon: nothing is sold.
		Host.Hold("BtnSell", 0.3f);
		Assert.Equal("50", Text("TextMoney"));
		Assert.Equal(1, Drawn(CANNON));

		Host.Hold("BtnSell", 0.6f);
		Assert.Equal("90", Text("TextMoney"));
		Assert.Equal(0, Drawn(CANNON));

		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Assert.Equal("40", Text("TextMoney"));
		Assert.Equal(1, Drawn(CANNON));
	}

	[Fact]
	public void ALockedSellButtonIsHiddenAndSellsNothing()
	{
		StartStage();
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Host.Tap(CANNON);
		Host.Wait(0.3f);
		GuiButtonSell.instance.Locked = true;
		Assert.Equal(0, Drawn("MenuTowerSelect/BtnSell"));
		Host.Hold("BtnSell", 0.6f);
		Assert.Equal("50", Text("TextMoney"));
		Assert.Equal(1, Drawn(CANNON));
	}

	[Fact]
	public void ResearchInTheBrainTowerIsPaidAndPutsTheTowerOnTheBar()
	{
		StartStage();
		Assert.Equal(0, Drawn("BtnTowerLaser"));
		Host.Tap("TowerBrain");
		Host.Wait(1.2f);
		Assert.Equal("60", Text("BtnBrainTowerLaser/Price"));
		Host.Tap("BtnBrainTowerLaser");
		Assert.Equal("40", Text("TextMoney"));
		Host.Wait(1);
		Assert.Equal(1, Drawn("ThinkingIcon"));
		Assert.Equal(0, Drawn("BtnTowerLaser"));

		Host.Wait(4.5f);
		Assert.Equal(0, Drawn("ThinkingIcon"));
		// On the bar, greyed while it costs more than the 40 left.
		Assert.Equal("80", Text("TowerIcons/BtnTowerLaser/Price"));
		Assert.Equal(1, Drawn("BtnTowerLaser/Tower-off"));
	}

	[Fact]
	public void ResearchIsNotBoughtWithTooLittleMoney()
	{
		StartStage();
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Host.Tap("TowerBrain");
		Host.Wait(1.2f);
		Host.Tap("BtnBrainTowerLaser");
		Assert.Equal("50", Text("TextMoney"));
		Host.Wait(6);
		Assert.Equal(0, Drawn("BtnTowerLaser"));
	}

	[Fact]
	public void APlacesPopUpScalesOverItsOwnTimesAndABarIconFadesOutWhenHidden()
	{
		StartStage();
		// Forced hidden, the pop-up scales in again when shown; with a longer scale out, half of it is half the size.
		ScaleInOut coPopUp = Host.Find("TowerPlace1/PopUp").GetComponent<ScaleInOut>();
		float fScale = coPopUp.transform.localScale.x;
		coPopUp._ScaleOutTime = 1f;
		coPopUp.HideObj();
		coPopUp.Visible = true;
		Host.Wait(0.6f);
		Assert.Equal(fScale, coPopUp.transform.localScale.x);
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Host.Wait(0.5f);
		Assert.InRange(coPopUp.transform.localScale.x, 0.3f * fScale, 0.7f * fScale);

		// The bar's icon, shown at once at the start, reads visible, and fades out when hidden.
		FadeInOutTowerIcon coIcon = Host.Find("BtnTowerCannon").GetComponent<FadeInOutTowerIcon>();
		Assert.True(coIcon.Visible);
		coIcon.Visible = false;
		Host.Wait(0.5f);
		Assert.False(coIcon.Visible);
		Assert.False(Shown("TowerIcons/BtnTowerCannon"));
	}

	static void RestartStage()
	{
		Host.Tap("GUIButtonPause");
		Host.Wait(0.5f);
		Host.Tap("ButtonRestart");
		Host.Wait(0.5f);
		Host.Tap("YES");
		Host.Wait(1);
	}

	[Fact]
	public void RestartingTheStageTakesTheTowersAndTheResearchAway()
	{
		StartStage();
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		RestartStage();
		Assert.Equal("100", Text("TextMoney"));
		Assert.Equal(0, Drawn(CANNON));
		// The place is free again.
		Host.Drag("BtnTowerCannon", "TowerPlace1");
		Assert.Equal(1, Drawn(CANNON));

		RestartStage();
		Host.Tap("TowerBrain");
		Host.Wait(1.2f);
		Host.Tap("BtnBrainTowerLaser");
		Host.Wait(5.5f);
		Assert.Equal("80", Text("TowerIcons/BtnTowerLaser/Price"));
		RestartStage();
		Assert.Equal(0, Drawn("BtnTowerLaser/Price"));
		// The research is offered again.
		Host.Tap("TowerBrain");
		Host.Wait(1.2f);
		Host.Tap("BtnBrainTowerLaser");
		Assert.Equal("40", Text("TextMoney"));
	}
}
