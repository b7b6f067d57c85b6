// Small working replacement of the dialogue library: a passage is plain data, its links name the
// passages they lead to, so that a passage saved and read back still leads on.
using System.Collections.Generic;

namespace Fleece
{
	public class Passage
	{
		public string name;
		public string text;
		public List<Link> links = new List<Link>();

		public class Link
		{
			public string text;
			public string passage;
		}
	}
}
