using System;

using UnityEngine;

// a character and its portraits, found by name through "Character.Portrait" in the story
public class Character : ScriptableObject
{
	public CharacterPortrait[] myPortraits;

	[Serializable]
	public class CharacterPortrait
	{
		public string pName;
		public Sprite Portrait;
	}
}
