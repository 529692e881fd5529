/*
 * Checks the story text player: room triggers start entries, the text is typed out gradually
 * speaker by speaker, entries queue, some repeat while others play once or are dropped, and some
 * entries freeze the player. WaitForText waits up to 600 frames for whatever is playing to finish
 * before the next step.
 */
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
	static TextFactory Factory { get { return Data.textFactory; } }

	static void WaitForText() { RunUntil(() => !Factory.IsPlaying(), 600); }

	[Fact]
	public void AStoryTriggerTypesItsEntrySpeakerBySpeakerOnce()
	{
		Play("ROOM_A2", "LeftDoor");
		WaitForText();
		Player.transform.position = Player.currentRoom.transform.Find("StoryTrigger_Room2_Hint").position;
		Frames(2);
		Assert.True(Factory.IsPlaying("ROOM2_HINT"));
		Frames(5);
		// Five frames into the entry, the top speaker's line is only partly typed: non-empty but
		// shorter than the full line.
		string top = Factory.badWizardFace.topTextPlacement.text;
		Assert.True(top.Length > 0 && top.Length < "Keep walking.".Length);
		RunUntil(() => Factory.goodWizardFace.bottomTextPlacement.text.Trim() == "I will.", 300);
		Assert.Equal("Keep walking.", Factory.badWizardFace.topTextPlacement.text.Trim());
		WaitForText();
		Assert.True(Save.hasSeenStory("ROOM2_HINT"));
		// An entry already seen does not play again when asked for by name.
		Factory.DisplayText("Room2_Hint");
		Assert.False(Factory.IsPlaying());
	}

	[Fact]
	public void EntriesQueueRepeatableOnesReturnAndCancelIfInQueueOnesDrop()
	{
		Play();
		WaitForText();
		// Of the three requests made while the first plays, one ends up in the queue; adding
		// PlantBoss_Dead makes two.
		Factory.DisplayText("PlantBoss_Started");
		Factory.DisplayText("Glitch_Death");
		Factory.DisplayText("NeedBetterFireball_1");
		Assert.Single(Factory.textToDo);
		Factory.DisplayText("PlantBoss_Dead");
		Assert.Equal(2, Factory.textToDo.Count);
		WaitForText();
		Assert.True(Save.hasSeenStory("PLANTBOSS_DEAD"));
		Factory.DisplayText("Glitch_Death");
		WaitForText();
		// Glitch_Death plays again after being seen, unlike the seen entry in the first test.
		Factory.DisplayText("Glitch_Death");
		Assert.True(Factory.IsPlaying("GLITCH_DEATH"));
	}

	[Fact]
	public void AShockFreezesThePlayerThenShowsTheFollowUpAndLetsHimGo()
	{
		Play("ROOM_A3", "LeftDoor");
		WaitForText();
		Player.transform.position = Player.currentRoom.transform.Find("StoryTrigger_Room3_Shock").position;
		Frames(2);
		// The shock trigger takes control away at once; control only comes back after the electric
		// blast and the after-shock entry.
		Assert.False(Data.CanMove());
		RunUntil(() => Player.ElectricBlast.gameObject.activeSelf, 300);
		RunUntil(() => Factory.IsPlaying("ROOM3_AFTERSHOCK"), 300);
		WaitForText();
		RunUntil(() => Data.CanMove(), 300);
		Assert.True(Save.hasSeenStory("ROOM3_SHOCK"));
	}

	[Fact]
	public void StoryTriggersFireOnlyWhenTheirConditionHolds()
	{
		Play("ROOM_A2", "LeftDoor");
		WaitForText();
		var trigger = Player.currentRoom.transform.Find("StoryTrigger_Room2_Hint").GetComponent<StoryTrigger>();
		// The trigger's condition is replaced at runtime: with WAND1 held, Fireball1_NotHave fails
		// and nothing plays. The player is then moved 3 units away and back so the trigger is
		// entered anew once DASH makes the second condition hold.
		trigger.myTrigger = StoryTrigger.TriggerNeeded.Fireball1_NotHave;
		Save.AddSpell("WAND1");
		Player.transform.position = trigger.transform.position;
		Frames(2);
		Assert.False(Factory.IsPlaying());
		Save.AddSpell("DASH");
		trigger.myTrigger = StoryTrigger.TriggerNeeded.Dash_Have_Wand3_NotHave;
		Player.transform.position += new Vector3(3, 0, 0);
		Frames(2);
		Player.transform.position = trigger.transform.position;
		Frames(2);
		Assert.True(Factory.IsPlaying("ROOM2_HINT"));
	}
}
