/*
 * Plays the first dialogue of the game scene through Scene's typed lines and checks the text dump
 * of the screen, the engine's parser data and backup, the files written to the save folder and the
 * logged messages. Each test starts from a fresh scene, most of them already inside the first
 * node's dialogue, so each line acts on the screen the previous one left. The last test drives the
 * Drawstring parser directly on a two-passage story, with no scene at all.
 */
using System.Collections.Generic;
using Fleece;
using UnityEngine;
using Xunit;

// Playing a dialogue: lines, choices and their rules, story commands, going back and forward
public class DialogueTests
{
	[Fact]
	public void ADialogueGoesOnThroughOkAndAChoiceToItsEnd()
	{
		Scene scene = Scene.InDialogue();
		// The opening passage shows its lines joined by newlines, and with only an unnamed link
		// the continue button reads OK.
		Assert.Contains("dialogueText \"Alice meets Bob.\\nBob: Hello.\\nAlice: Hi, Bob.\"", scene.screen);
		Assert.Contains("continueTxt \"OK\"", scene.screen);
		Assert.Contains(Scene.Crossroads, scene.Do("click ContinueBtn"));
		// Choices are picked by their index among the ChoiceListPrefab entries; the first leads to
		// the passage that ends the walk.
		string end = scene.Do("click ChoiceListPrefab 0");
		Assert.Contains("The walk ends here.\"", end);
		Assert.Contains("BackToOvermap RGBA(0, 1, 0, 1)", end);
		// At the end the continue button is gone and the overmap button is tinted green.
		Assert.DoesNotContain("ContinueBtn", end);
	}

	[Fact]
	public void ChoicesAreHiddenDisabledAndPaidByTheirRules()
	{
		Scene scene = Scene.InDialogue();
		string choices = scene.Do("click ContinueBtn");
		// A choice its rule hides is absent, one its rule disables is marked off and dark, a
		// locked one also carries the lock sprite, and the 20000 energy choice is disabled without
		// a lock.
		Assert.DoesNotContain("Climb the tower", choices);
		Assert.Contains("ChoiceListPrefab [off] RGBA(0.12, 0.12, 0.12, 1)\n          TextPrefab \"Open the gate\" RGBA(0.9, 0.9, 0.9, 1)\n            LockPrefab sprite Lock", choices);
		Assert.Contains("ChoiceListPrefab [off] RGBA(0.12, 0.12, 0.12, 1)\n          TextPrefab \"Pay 20000 energy\" RGBA(0.9, 0.9, 0.9, 1)\n        ", choices);
		string hovered = scene.Do("hover ChoiceListPrefab 2");
		Assert.Contains("MouseoverContent \"Costs 5\"", hovered);
		// Clicking the disabled fourth choice leaves the screen exactly as the hover left it.
		Assert.Equal(hovered, scene.Do("click ChoiceListPrefab 3"));
		string paid = scene.Do("click ChoiceListPrefab 2");
		Assert.Contains("LeftCharacter sprite Alice_Sad", paid);
		// The cost of 5 shown on hover is paid from 10000, the value the first int holds after
		// entering a dialogue: 10000 − 5 = 9995 in the saved place.
		Assert.Contains("\"data\": 9995", scene.Saved("slot1/Meeting/Crossroads.nav"));
	}

	[Fact]
	public void PronounChoicesChangeYourAndTheirPronouns()
	{
		Scene scene = Scene.InDialogue();
		scene.Do("click ContinueBtn", "click ChoiceListPrefab 4");
		// Choice 4 writes the second entry of yourPns; going back to the branch lets choice 5
		// change otherPns as well.
		Assert.Equal("She", scene.engine.parserData.yourPns[1].data);
		scene.Do("call GoBackToBranch", "click ChoiceListPrefab 5");
		Assert.Equal("They", scene.engine.parserData.otherPns[1].data);
		// The pronoun change reaches parserBackup as well as parserData.
		Assert.Equal("Them", scene.engine.parserBackup.otherPns[3].data);
	}

	[Fact]
	public void StoryCommandsSetPortraitsThoughtsTextUnlocksAndOutcomes()
	{
		Scene scene = Scene.InDialogue();
		Assert.Contains("LeftCharacter sprite Alice_Default", scene.screen);
		Assert.Contains("RightCharacter sprite Bob_Default", scene.screen);
		// Thought commands in the opening passage open both bubbles with their text, and
		// MeetingBegins is logged as the passage runs.
		Assert.Contains("RightThoughtBubble\n      RightThoughtText \"Hmm...\"", scene.screen);
		Assert.Contains("LeftThoughtBubble\n      LeftThoughtText \"Hi!\"", scene.screen);
		Assert.Contains("MeetingBegins", scene.logs);
		string crossroads = scene.Do("click ContinueBtn");
		Assert.Contains("RightCharacter sprite Bob_Smile", crossroads);
		// The crossroads passage swaps the right sprite to Bob_Smile and removes the left
		// character.
		Assert.DoesNotContain("LeftCharacter", crossroads);
		string market = scene.Do("click ChoiceListPrefab 0");
		// Commands inside the market passage put their result text into the line.
		Assert.Contains("A seller says result, then other result.", market);
		Assert.DoesNotContain("Character", market);
		// Reaching the outcome saves the place as 1.nav under its custom name.
		Assert.Contains("\"CustomName\": \"Saw the market\"", scene.Saved("slot1/Meeting/1.nav"));
		Assert.Contains("OvermapPrefab \"The Market\"", scene.Do("click BackToOvermap"));
		// The outcome also sets the first LockedDialogues flag in the backup.
		Assert.True(scene.engine.parserBackup.LockedDialogues[0].data);
		scene.engine.parserData.ints[0].data = 3;
		scene.Do("click OvermapPrefab 1", "click EnterTimelineBtn");
		// Entering the dialogue of the node at index 1 resets the first int, here from 3 back to
		// 10000.
		Assert.Equal(10000, scene.engine.parserData.ints[0].data);
	}

	[Fact]
	public void GoingBackAndFastForwardMoveThroughTheVisitedPassages()
	{
		Scene scene = Scene.InDialogue();
		// From the start, FastForward passes the OK-only opening passage and stops at the
		// crossroads, where choices are shown.
		Assert.Contains(Scene.Crossroads, scene.Do("call FastForward"));
		Assert.Contains("Alice: Hi, Bob.\"", scene.Do("call GoBackOneStep"));
		scene.Do("call FastForward", "click ChoiceListPrefab 0");
		string back = scene.Do("call GoBackToBranch");
		Assert.Contains(Scene.Crossroads, back);
		// Going back to the branch after the market shows Climb the tower, which was hidden on the
		// first visit.
		Assert.Contains("Climb the tower", back);

		// one named link shows a choice, not "OK": fast forward stops there
		Scene named = new Scene();
		// A bracketed name on the first passage's first link turns it into a choice.
		named.engine.MyStory.passages[0].links[0].text = "[Go on]";
		named.Do(Scene.EnterFirstDialogue);
		Assert.Contains("TextPrefab \"Go on\"", named.Do("call FastForward"));
	}

	[Fact]
	public void DrawstringRunsCommandsSkipsEmptyLinesAndFollowsTheFirstLinkAtTheEnd()
	{
		List<string> logs = new List<string>();
		Application.logMessageReceived += (message, stackTrace, type) => logs.Add(message);
		// The story is kept in no variable, yet Story.Find below still finds its passages.
		new Story { passages = { new Passage { name = "one", text = "<<nope>>\nA <<say hi there>> B", links = { new Passage.Link { passage = "two" } } },
			new Passage { name = "two", text = "Two" } } };
		Drawstring drawstring = new Drawstring();
		drawstring.RunCommandEvent += (command, args, parser, passage) =>
		{
			parser.commandInsertString = string.Join("+", args);
			// The handler puts its arguments, joined by +, where the command stood and reports
			// only say as handled, so nope is logged as unknown.
			return command == "say";
		};
		// The line holding only <<nope>> is skipped as empty; "say hi there" becomes hi+there
		// between A and B.
		Assert.Equal("A hi+there B", drawstring.Begin(Story.Find("one")));
		Assert.Contains("Unknown command: nope", logs);
		Assert.Equal("[ENDOFPASSAGE]", drawstring.Continue());
		// The unnamed link to two gives one choice with a null name.
		Assert.Equal(new[] { (string)null }, drawstring.GetChoices());
		// Continuing past the end of a passage follows its first link.
		Assert.Equal("Two", drawstring.Continue());
		// Passage two has no links, so the next call only reports its end again.
		Assert.Equal("[ENDOFPASSAGE]", drawstring.Continue());
	}
}
