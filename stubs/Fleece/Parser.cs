// Small working replacement of the dialogue library: a parser holds the text that a command puts
// into the line in its place.
using UnityEngine;

namespace Fleece
{
	public class Parser : ScriptableObject
	{
		public string commandInsertString = "";
	}
}
