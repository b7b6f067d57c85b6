/*
 * Builds the text samples scene with Scene(true) and checks its screen dump and logs after keys,
 * clicks and typing. Screen lines give each object's text, position and size, with children such
 * as lines and carets indented below it.
 */
using Xunit;

// The text samples scene
public class SamplesTests
{
	[Fact]
	public void SpaceAppendsTheTextAgain()
	{
		Scene scene = new Scene(true);
		// Each Space appends Hello! again, so two presses give it twice.
		Assert.Contains("AppendText \"Hello!Hello!\"", scene.Do("key Space", "key Space"));
	}

	[Fact]
	public void ContinueReadsPastOnePauseOnItsOwnKey()
	{
		Scene scene = new Scene(true);
		Assert.Contains("ContinueText \"Once\"", scene.screen);
		// Space does not advance the continue sample; each Return reveals the text up to the next
		// pause.
		Assert.Contains("ContinueText \"Once\"", scene.Do("key Space"));
		Assert.Contains("ContinueText \"Once upon\"", scene.Do("key Return"));
		Assert.Contains("ContinueText \"Once upon a time.\"", scene.Do("key Return"));
	}

	[Fact]
	public void EventsInTheTextPlaceLinksBackgroundsAndLinesAndTheClearCallsRemoveThem()
	{
		Scene scene = new Scene(true);
		// At start the event text logs its print position, plays a sound and reports sparkle as
		// unknown, in this order.
		Assert.Equal(new[] { "12 0 printpos", "Playing sound!", "Unknown event: 'sparkle'" }, scene.logs);
		// Events in abcdefgh place an underline, a strikethrough, a link, a red background and
		// confetti at the positions of their letters.
		Assert.Contains("EventText \"abcdefgh\" one shot Theme volume 1 at (0, -4, 0) size (1, 1, 1)\n"
			+ "  Line at (3.52, -5.15, -0.01) size (0.67, 0.1, 1)\n  Line at (4.5, -4.7, -0.01) size (0.67, 0.1, 1)\n"
			+ "Link at (1.5, -4.5, 0) size (1, 1, 0.5)\nBackground RGBA(1, 0, 0, 1) at (2.5, -4.5, 0.2) size (1, 1, 0.5)\n"
			+ "Confetti at (5.5, -4.5, 0)", scene.screen);
		scene.Do("click Link");
		// Clicking the link logs its custom address.
		Assert.Contains("Custom Link Address!", scene.logs);
		string cleared = scene.Do("click ClearLinksBtn", "click ClearBGsBtn", "click ClearUnderlinesBtn");
		Assert.DoesNotContain("Link at", cleared);
		Assert.DoesNotContain("Background", cleared);
		// Clearing underlines removes the lower line at y -5.15 and keeps the one at -4.7, and the
		// sound is no longer shown on the text.
		Assert.Contains("EventText \"abcdefgh\" at (0, -4, 0) size (1, 1, 1)\n  Line at (4.5, -4.7", cleared);
		Assert.Contains("  Line at (4.5", scene.Do("click DebugResetBtn", "click ClearStrikethrusBtn"));
	}

	[Fact]
	public void ExtensionsPrefixAndUppercaseTheText()
	{
		Scene scene = new Scene(true);
		// The prefix and uppercase extensions rewrite the appended text.
		Assert.Contains("AppendText \">> Hello!\"", scene.Do("key Space", "click PrefixBtn"));
		Assert.Contains("AppendText \"LOUD TEXT\"", scene.Do("click UppercaseBtn"));
	}

	[Fact]
	public void TypingEditsTheTextAndTheCaretAndRectFollowIt()
	{
		Scene scene = new Scene(true);
		Assert.Contains("TypedText \"\"", scene.Do("key Backspace"));
		string typed = scene.Do("type hi!");
		// The caret sits at the text's end: three characters put it at x 3, one row below the
		// text's y of -6.
		Assert.Contains("TypedText \"hi!\" at (0, -6, 0) size (1, 1, 1)\n  Caret at (3, -7, 0)", typed);
		// MatchRect takes the text's width, 3 for hi!.
		Assert.Contains("MatchRect at (0, -7, 0) size (3, 1, 0)", typed);
		// Backspace moves the caret back to x 2.
		Assert.Contains("TypedText \"hi\" at (0, -6, 0) size (1, 1, 1)\n  Caret at (2, -7, 0)", scene.Do("key Backspace"));
		// UpdateBoxBtn copies the typed text into the box.
		Assert.Contains("Box \"hi\"", scene.Do("click UpdateBoxBtn"));
	}

	[Fact]
	public void PaginationMovesTheLinesPastTheLimitOn()
	{
		Scene scene = new Scene(true);
		Assert.Contains("OriginalText \"Line one\\nLine two\"", scene.screen);
		// Only two lines stay; lines three and four go to the overflow text.
		Assert.Contains("OverflowText \"Line three\\nLine four\"", scene.Do("click OverflowBtn"));
	}

	[Fact]
	public void PreParsersAddPrefixAndSuffixAndTranscribe()
	{
		Scene scene = new Scene(true);
		// The pre-parsed text already shows the added brackets and the transcribed letters at
		// startup.
		Assert.Contains("PreParseText \"[A caaabbb and a bbbaaabbb]\"", scene.screen);
	}
}
