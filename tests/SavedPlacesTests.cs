/*
 * Checks places saved under slot 1: dialogue places as numbered .nav files in the dialogue's
 * folder, outcomes shown on the overmap, and bookmarks in slot1/bookmarks. Most tests play once,
 * then open a second Scene on the same folder to see what a new start finds.
 */
using System.IO;
using Xunit;

// Continuing a dialogue, going back to an outcome, and bookmarks
public class SavedPlacesTests
{
	[Fact]
	public void ContinueLastReplaysTheSavedPlacesAndSavesOnUnderThatDialogue()
	{
		Scene scene = Scene.InDialogue();
		// Playing to the market outcome writes 1.nav before leaving.
		scene.Do("click ContinueBtn", "click ChoiceListPrefab 0", "click BackToOvermap");

		Scene again = new Scene(saveFolder: scene.folder);
		again.Do("call tmpLaunchSlotSelect", "click Slot1Btn", "click OvermapPrefab 0");
		// ContinueLast replays the saved steps up to the crossroads.
		Assert.Contains(Scene.Crossroads, again.Do("click ContinueLastBtn"));
		again.Do("click ChoiceListPrefab 6");
		// A new choice saves on as 2.nav, after the earlier 1.nav.
		Assert.True(File.Exists(Path.Combine(scene.folder, "slot1/Meeting/2.nav")));
	}

	[Fact]
	public void OutcomeButtonsShowTheSavedOutcomesAndGoBackToThem()
	{
		Scene scene = Scene.InDialogue();
		scene.Do("click ContinueBtn", "click ChoiceListPrefab 0", "click BackToOvermap");
		string chosen = scene.Do("click OvermapPrefab 0");
		// The first outcome button takes the saved custom name; the second is off with no outcome
		// behind it.
		Assert.Contains("Outcome1Btn\n    Outcome1Txt \"Saw the market\"\n    Outcome2Btn [off]\n", chosen);
		Assert.Contains(Scene.Crossroads, scene.Do("click Outcome1Btn"));
		// Going back to an outcome rebuilds the crossroads choices, Climb the tower included.
		Assert.Contains("Climb the tower", scene.screen);
	}

	[Fact]
	public void BookmarksAreSavedListedLoadedAndDeleted()
	{
		Scene scene = Scene.InDialogue();
		scene.Do("click ContinueBtn", "call LaunchBookmarkSaver true");
		// The save button stays off until a name is typed.
		Assert.Contains("SaveBMBtn [off]", scene.screen);
		Assert.Contains("BookmarkNameText [At the crossroads]\n    SaveBMBtn\n", scene.Do("type At the crossroads"));
		// Saving closes the bookmark saver.
		Assert.DoesNotContain("BookmarkSaver", scene.Do("click SaveBMBtn"));
		scene.Do("click ChoiceListPrefab 0", "click BackToOvermap");

		Scene again = new Scene(saveFolder: scene.folder);
		again.Do("call tmpLaunchSlotSelect", "click Slot1Btn");
		// Delete and load stay off until a bookmark is chosen.
		Assert.Contains("BookmarkGrid\n      OvermapPrefab \"At the crossroads\"\n    DeleteBMBtn [off]\n    LoadBMBtn [off]\n", again.Do("click BookMarkBtn"));
		Assert.Contains(Scene.Crossroads, again.Do("click OvermapPrefab 0", "click LoadBMBtn"));
		// Deleting returns to the main menu and removes 1.nav.
		Assert.Contains("  MenuTab\n", again.Do("click BackToOvermap", "click BookMarkBtn", "click OvermapPrefab 0", "click DeleteBMBtn"));
		Assert.False(File.Exists(Path.Combine(scene.folder, "slot1/bookmarks/1.nav")));
	}

	[Fact]
	public void ThirteenthBookmarkIsRefused()
	{
		Scene scene = Scene.InDialogue();
		for (int i = 0; i < 13; i++)
			scene.Do("call SaveBookmark");
		// Twelve spaces exist, 1.nav to 12.nav; the thirteenth call writes nothing and logs the
		// refusal.
		Assert.True(File.Exists(Path.Combine(scene.folder, "slot1/bookmarks/12.nav")));
		Assert.False(File.Exists(Path.Combine(scene.folder, "slot1/bookmarks/13.nav")));
		Assert.Contains("There are no free bookmark spaces", scene.logs);
	}
}
