// Small working replacement of the dialogue library: a drawstring reads a passage a line at a time,
// hands each <<command arg arg>> to its RunCommandEvent handlers and follows the links.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Fleece
{
	public class Drawstring
	{
		public const string EndOfPassage = "[ENDOFPASSAGE]";

		public Passage passage;
		public Parser parser = new Parser();
		public event Func<string, string[], Parser, Passage, bool> RunCommandEvent;

		string[] lines = new string[0];
		int nextLine;

		public string Begin(Passage atThisPassage)
		{
			passage = atThisPassage;
			Story.settings.visited.Add(passage.name);
			lines = (passage.text ?? "").Split('\n');
			nextLine = 0;
			return Continue();
		}

		// the next line that is not left empty, then the end of the passage, then the first link
		public string Continue()
		{
			while (nextLine < lines.Length)
			{
				string line = RunCommands(lines[nextLine++]);
				if (!string.IsNullOrWhiteSpace(line))
					return line;
			}
			if (nextLine++ == lines.Length)
				return EndOfPassage;
			return MakeChoice(0);
		}

		public string MakeChoice(int choice)
		{
			return Begin(Story.Find(passage.links[choice].passage));
		}

		public string[] GetChoices()
		{
			return passage.links.Select(l => l.text).ToArray();
		}

		string RunCommands(string line)
		{
			return Regex.Replace(line, "<<(.*?)>>", command =>
			{
				string[] words = command.Groups[1].Value.Split(' ');
				string[] args = words.Skip(1).ToArray();
				bool taken = RunCommandEvent != null && RunCommandEvent.GetInvocationList()
					.Cast<Func<string, string[], Parser, Passage, bool>>().Any(handler => handler(words[0], args, parser, passage));
				if (!taken)
					Debug.Log("Unknown command: " + words[0]);
				string inserted = taken ? parser.commandInsertString ?? "" : "";
				parser.commandInsertString = "";
				return inserted;
			});
		}
	}
}
