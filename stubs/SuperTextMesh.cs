// Plain stand-in of the text component the game draws with: it keeps the text and what a reader of
// it knows (the shown text laid out on a plain grid of `size`, reading up to each <pause>, the
// <e=name> events, the lines past a line limit), and draws no mesh and no font.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;

public class STMTextContainer
{
	public string text;
}

public class STMTextInfo
{
	public Vector3 pos;
	public float size;
	public int rawIndex;
	public float readTime;

	public Vector3 BottomLeftVert { get { return pos; } }
	public Vector3 TopRightVert { get { return pos + new Vector3(size, size, 0); } }
	public Vector3 Middle { get { return pos + new Vector3(size / 2, size / 2, 0); } }

	// from this character to the next one
	public Vector3 Advance(float characterSpacing, int quality)
	{
		return new Vector3(size + characterSpacing, 0, 0);
	}
}

public class SuperTextMesh : MonoBehaviour
{
	const float readDelay = 0.05f;

	string rawText = "";
	public float size = 1;
	public Color color = Color.white;
	public float characterSpacing;
	public int quality = 64;
	// the lines shown at most, 0 for all; the rest is leftoverText
	public int lineLimit;
	// raised with the text before it is read, so that listeners may change it
	public UnityEvent<STMTextContainer> OnPreParse = new UnityEvent<STMTextContainer>();
	// raised for each <e=name> that reading passes
	public UnityEvent<string, STMTextInfo> OnCustomEvent = new UnityEvent<string, STMTextInfo>();
	public event Action OnPrintEvent;

	public string hyphenedText = "";
	public string leftoverText = "";
	public List<STMTextInfo> info = new List<STMTextInfo>();
	public bool reading;
	public int latestNumber = -1;
	public Vector3 topLeftTextBounds;
	public Vector3 bottomRightTextBounds;
	public Vector3 rawTopLeftBounds;
	public Vector3 rawBottomRightBounds;

	// where each event (a name) or pause (null) stands in hyphenedText
	List<KeyValuePair<int, string>> marks = new List<KeyValuePair<int, string>>();
	int nextMark;
	STMTextInfo endInfo;

	public string text
	{
		get { return rawText; }
		set { rawText = value; Rebuild(); }
	}

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Transform t { get { return transform; } }

	public void Append(string s)
	{
		text += s;
	}

	public void Rebuild()
	{
		STMTextContainer container = new STMTextContainer { text = rawText ?? "" };
		OnPreParse.Invoke(container);
		string[] lines = container.text.Split('\n');
		int shown = lineLimit > 0 ? Math.Min(lineLimit, lines.Length) : lines.Length;
		leftoverText = shown < lines.Length ? "\n" + string.Join("\n", lines, shown, lines.Length - shown) : "";

		hyphenedText = "";
		info = new List<STMTextInfo>();
		marks = new List<KeyValuePair<int, string>>();
		Vector3 cell = new Vector3(0, -size, 0);
		float right = 0;
		foreach (Match m in Regex.Matches(string.Join("\n", lines, 0, shown), "<e=([^>]*)>|<pause>|[\\s\\S]"))
		{
			if (m.Length > 1)
			{
				marks.Add(new KeyValuePair<int, string>(hyphenedText.Length, m.Groups[1].Success ? m.Groups[1].Value : null));
				continue;
			}
			STMTextInfo character = new STMTextInfo { pos = cell, size = size, rawIndex = m.Index, readTime = info.Count * readDelay };
			info.Add(character);
			hyphenedText += m.Value;
			if (m.Value == "\n")
				cell = new Vector3(0, cell.y - size, 0);
			else
			{
				right = Math.Max(right, cell.x + size);
				cell = cell + character.Advance(characterSpacing, quality);
			}
		}
		endInfo = new STMTextInfo { pos = cell, size = size, rawIndex = container.text.Length, readTime = info.Count * readDelay };
		topLeftTextBounds = rawTopLeftBounds = Vector3.zero;
		bottomRightTextBounds = rawBottomRightBounds = new Vector3(right, cell.y, 0);

		latestNumber = -1;
		nextMark = 0;
		Read(true);
		OnPrintEvent?.Invoke();
	}

	// reads on to the next pause
	public void Continue()
	{
		if (reading)
			Read(true);
	}

	public void SkipToEnd()
	{
		Read(false);
	}

	void Read(bool stopAtPause)
	{
		reading = false;
		while (latestNumber < hyphenedText.Length - 1 || nextMark < marks.Count)
		{
			if (nextMark < marks.Count && marks[nextMark].Key == latestNumber + 1)
			{
				KeyValuePair<int, string> mark = marks[nextMark++];
				if (mark.Value != null)
					OnCustomEvent.Invoke(mark.Value, mark.Key < info.Count ? info[mark.Key] : endInfo);
				else if (stopAtPause)
				{
					reading = true;
					return;
				}
			}
			else
				latestNumber++;
		}
	}
}
