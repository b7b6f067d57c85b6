/*
 * Named bools, ints and strings kept in arrays, plus dialogue nodes with their first passage and
 * unlock flag, the save slot and the current tree, on top of the Fleece parser. Readers scan the
 * arrays by name; ChoiceBtn changes every "Energy" int it finds.
 */
using System;

using Fleece;

// the data that the dialogues read and change: locks, stats, nodes and pronouns
public class DefaultParser : Parser
{
	public BoolData[] LockedDialogues;
	public BoolData[] bools;
	public IntData[] LockedStats;
	public IntData[] ints;
	public NodeData[] DialogueNodes;
	public StringData[] yourPns;
	public StringData[] otherPns;
	public int MySaveSlot;
	public string CurrentDialogueTree;

	[Serializable]
	public class BoolData
	{
		public string name;
		public bool data;
	}

	[Serializable]
	public class IntData
	{
		public string name;
		public int data;
	}

	[Serializable]
	public class StringData
	{
		public string name;
		public string data;
	}

	[Serializable]
	public class NodeData
	{
		public string Name;
		public string FirstNodeName;
		public bool IsUnlocked;
	}
}
