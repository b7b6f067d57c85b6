/*
 * Drives fresh game scenes through Scene's typed lines and checks the screen dump, the files
 * written to a temporary save folder, the logged messages and the host's and engine's state. Two
 * tests open a second Scene on the first one's folder to see what a new start finds on disk.
 */
using System.IO;
using Xunit;

// Start, options, menus, save slots, overmap, hard reset, music and parseVariable
public class GameTests
{
	[Fact]
	public void StartShowsTheMainMenuWritesTheBackupAndBuildsTheOptionsText()
	{
		Scene scene = new Scene();
		// Start opens the main menu tab and no slot tab.
		Assert.Contains("  MenuTab\n", scene.screen);
		Assert.DoesNotContain("SlotTab", scene.screen);
		// Start has already written the backup file with the stats.
		Assert.Contains("\"Energy\"", scene.Saved("BackupData.save"));
		// The options text marks the current setting in brackets; text size starts at 45.
		Assert.Contains("Text Size: 40 - [45] - 50", scene.engine.OptionsText.text);
	}

	[Fact]
	public void OptionsCycleTextSizeSoundLevelAndColourScheme()
	{
		Scene scene = new Scene();
		Assert.Contains("Text Size: 40 - 45 - [50]", scene.Do("call tmpLaunchOptions", "call OptionsAdjustTextSize"));
		// Text size cycles 45, 50, 40 and back to 45.
		Assert.Contains("Text Size: [40] - 45 - 50", scene.Do("call OptionsAdjustTextSize"));
		Assert.Contains("Text Size: 40 - [45] - 50", scene.Do("call OptionsAdjustTextSize"));
		// Sound steps go 3, 0, 1: the level rises by one and wraps from 3 to 0.
		Assert.Contains("Sound Level: [3] - 2 - 1 - 0", scene.Do("call OptionsAdjustSound"));
		Assert.Contains("SFX one shot ButtonPress volume 1\n", scene.screen);
		Assert.Contains("Sound Level: 3 - 2 - 1 - [0]", scene.Do("call OptionsAdjustSound"));
		Assert.Contains("Sound Level: 3 - 2 - [1] - 0", scene.Do("call OptionsAdjustSound"));
		// Each change plays the button sound at the new level's volume: 1 at level 3, 0.3 at level
		// 1.
		Assert.Contains("SFX one shot ButtonPress volume 0.3\n", scene.screen);
		Assert.Contains("LIGHT - [DARK]\" RGBA(0.9, 0.9, 0.9, 1)", scene.screen);
		// The dark scheme draws text at 0.9 grey, the light one at 0.08.
		Assert.Contains("[LIGHT] - DARK\" RGBA(0.08, 0.08, 0.08, 1)", scene.Do("call OptionsAdjustColorScheme"));
	}

	[Fact]
	public void MenusOpenCreditsAndTheMainMenuAndQuit()
	{
		Scene scene = new Scene();
		Assert.Contains("  CreditsTab\n", scene.Do("call tmpLaunchCredits"));
		Assert.Contains("  MenuTab\n", scene.Do("call tmpLaunchMainMenu"));
		Assert.False(scene.host.quit);
		scene.Do("call quit");
		// quit sets the host's quit flag.
		Assert.True(scene.host.quit);
	}

	[Fact]
	public void SlotsStartLoadAndDeleteSaves()
	{
		Scene scene = new Scene();
		// An empty slot has no delete button; choosing it logs that there is no data and opens the
		// overmap.
		Assert.DoesNotContain("Slot1DelBtn", scene.Do("call tmpLaunchSlotSelect"));
		Assert.Contains("OverMapTab", scene.Do("click Slot1Btn"));
		Assert.Contains("NO data exists in slot 1", scene.logs);

		Scene again = new Scene(saveFolder: scene.folder);
		string slots = again.Do("call tmpLaunchSlotSelect");
		// The second scene finds slot 1 from the first run's folder, so only that slot gets a
		// delete button.
		Assert.Contains("Slot1DelBtn", slots);
		Assert.DoesNotContain("Slot2DelBtn", slots);
		again.Do("click Slot1Btn");
		Assert.Contains("Save data exists in slot 1", again.logs);
		Assert.DoesNotContain("Slot1DelBtn", again.Do("call tmpLaunchSlotSelect", "click Slot1DelBtn"));
		// Deleting removes the slot's whole folder.
		Assert.False(Directory.Exists(Path.Combine(scene.folder, "slot1")));
	}

	[Fact]
	public void OvermapListsTheNodesAndLockedOnesCannotBeChosen()
	{
		Scene scene = new Scene();
		string overmap = scene.Do("call tmpLaunchSlotSelect", "click Slot1Btn");
		Assert.Contains("OvermapPrefab \"The Meeting\"\n", overmap);
		// Locked nodes show as ??? and are off.
		Assert.Contains("OvermapPrefab [off] \"???\"\n      OvermapPrefab [off] \"???\"\n", overmap);
		// Choosing a locked node leaves the enter button off.
		Assert.Contains("EnterTimelineBtn [off]", scene.Do("click OvermapPrefab 1"));
		string chosen = scene.Do("click OvermapPrefab 0");
		Assert.Contains("EnterTimelineBtn\n    ContinueLastBtn\n", chosen);
		// Choosing the first node queues its dialogue, Meeting.
		Assert.Equal("Meeting", scene.engine.queuedDial);
	}

	[Fact]
	public void HardResetResetsTheStatsAndWritesTheBackup()
	{
		Scene scene = new Scene();
		Assert.Contains("\"data\": 10\n", scene.Saved("BackupData.save"));
		scene.Do("call HardReset");
		// A stat that is 10 in the first backup is 10000 after the reset.
		Assert.Contains("\"data\": 10000\n", scene.Saved("BackupData.save"));
	}

	[Fact]
	public void MusicCrossFadesFromOneSourceToTheOther()
	{
		Scene scene = new Scene();
		// PlayBGM starts the track on bgm2 at volume 0.6.
		Assert.Contains("bgm2 playing Theme volume 0.6\n", scene.Do("call PlayBGM Theme"));
		string switched = scene.Do("call SwitchBGM Market");
		// Switching moves play to the other source, bgm, and leaves bgm2 silent.
		Assert.Contains("bgm playing Market volume 0.6\n    bgm2\n", switched);
		Assert.Equal(switched, scene.Do("call SwitchBGM Theme Market"));
		// With two tracks the switch is refused and logged, and the screen stays as it was.
		Assert.Contains("too many arguments, check the dialogue line", scene.logs);
	}

	[Fact]
	public void ParseVariablePutsTheTextOfABoolIntoTheParser()
	{
		Scene scene = new Scene();
		scene.Do("call parseVariable MetBob yes~no");
		// The text before ~ is used when the bool is true and the text after it when false, so
		// MetBob is true and HasKey false here.
		Assert.Equal("yes", scene.engine.parserData.commandInsertString);
		scene.Do("call parseVariable HasKey yes~no");
		Assert.Equal("no", scene.engine.parserData.commandInsertString);
	}
}
