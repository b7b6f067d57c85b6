/*
 * Runs STMPreparse3 over one container: letters inside transcribe tags come out lowercased and
 * tripled, other tags stay, and an unclosed tag runs to the end.
 */
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void TranscribeReplacesEachTaggedPartAndAnUnclosedOneToTheEnd()
	{
		STMTextContainer container = new STMTextContainer { text = "x<transcribe>ab</transcribe>y<transcribe>Ba<i>a</i>" };
		new GameObject("parser").AddComponent<STMPreparse3>().Parse(container);
		Assert.Equal("xaaabbbybbbaaa<i>aaa</i>", container.text);
	}
}
