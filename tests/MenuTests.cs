/*
 * Checks the menu a launch builds: where the camera starts, the slot texts, slot summaries read
 * back after a relaunch, and camera scrolling between submenus driven by button clicks. Later
 * assertions in each test depend on the earlier clicks having finished scrolling.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LaunchShowsTheMainMenuWithTheSlotSummaries()
	{
		Assert.NotNull(GameObject.Find("Menu(Clone)"));
		Assert.Equal(TheMenu.mainMenu.transform.position, Camera.main.transform.position);
		Assert.Contains("1.0", TheMenu.versionText.text);
		Assert.Contains("No Current", TheMenu.loadGameText1.text);
		Assert.True(Data.textFactory.FinishedLoading());
		Assert.True(Data.saveIO.mySaveFiles.Length == 3);
		Assert.True(PlayerPrefs.HasKey("GPlay"));
	}

	[Fact]
	public void SlotSummariesSurviveARestart()
	{
		NewGame(2);
		// The cinematic is skipped and two frames are run so that the new game in slot 2 is in
		// play before a death is recorded against it.
		Click("SkipCinematic");
		Frames(2);
		Save.PlayerDied();
		// Relaunching rebuilds the menu, so slot 2 shows the progress and the single death while
		// slot 1 still reads as empty.
		Launch();
		Assert.Contains("Progress:", TheMenu.loadGameText2.text);
		Assert.Contains("Deaths:      1", TheMenu.loadGameText2.text);
		Assert.Contains("No Current", TheMenu.loadGameText1.text);
	}

	[Fact]
	public void ButtonsScrollTheCameraAndTapsWhileMovingAreIgnored()
	{
		Click("MainMenu_OPTIONS");
		// Click does not wait for the scroll, so PLAY is pressed while the camera is still moving
		// toward options; the camera ending on the options menu shows that press was ignored.
		Assert.True(TheMenu.IsMoving());
		ClickAndSettle("MainMenu_PLAY");
		Assert.Equal(TheMenu.optionsMenu.transform.position, Camera.main.transform.position);
		ClickAndSettle("OptionsMenu_BACK");
		ClickAndSettle("MainMenu_ACHIEVEMENTS");
		Assert.Equal(TheMenu.achievementsMenu.transform.position, Camera.main.transform.position);
		ClickAndSettle("AchievementsMenu_BACK");
		ClickAndSettle("MainMenu_CREDITS");
		Assert.Equal(TheMenu.creditMenu.transform.position, Camera.main.transform.position);
		ClickAndSettle("Credits_BACK");
		Click("MainMenu_NEWS");
		Click("MainMenu_CLOSENEWS");
		Assert.Null(GameObject.Find("News"));
	}
}
