// Small working replacement of the dialogue library: a story is a list of passages; the story
// loaded last is where a passage is found by its name.
using System.Collections.Generic;
using UnityEngine;

namespace Fleece
{
	public class Story : ScriptableObject
	{
		public static Settings settings = new Settings();
		static Story loaded;

		public List<Passage> passages = new List<Passage>();

		public Story()
		{
			loaded = this;
		}

		public static Passage Find(string passageName)
		{
			return loaded.passages.Find(p => p.name == passageName);
		}

		public class Settings
		{
			public Visited visited = new Visited();
		}

		// the names of the passages begun
		public class Visited : HashSet<string>
		{
			public void Reset()
			{
				Clear();
			}
		}
	}
}
