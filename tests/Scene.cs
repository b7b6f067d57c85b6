// Test helper: a fresh scene of the host on its own temporary save folder, driven by typed lines.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Scene
{
	// the dialogue text at the branch of the first dialogue
	public const string Crossroads = "dialogueText \"Bob smiles.\\nWhere now?\"";
	public readonly Host host;
	public readonly string folder;
	public readonly List<string> logs = new List<string>();
	public string screen;

	public Scene(bool samples = false, string saveFolder = null)
	{
		folder = saveFolder ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
		MMEngine.Instance = null;
		Application.logMessageReceived += (message, stackTrace, type) => logs.Add(message);
		host = samples ? SamplesScene.Build() : GameScene.Build();
		screen = host.Start();
	}

	public MMEngine engine { get { return (MMEngine)host.main; } }

	public string Do(params string[] lines)
	{
		foreach (string line in lines)
			screen = host.Frame(line);
		return screen;
	}

	public string Saved(string path)
	{
		return File.ReadAllText(Path.Combine(folder, path));
	}

	// a new game in slot 1, on the overmap, with the first node entered
	public static readonly string[] EnterFirstDialogue = { "call tmpLaunchSlotSelect", "click Slot1Btn", "click OvermapPrefab 0", "click EnterTimelineBtn" };

	public static Scene InDialogue()
	{
		Scene scene = new Scene();
		scene.Do(EnterFirstDialogue);
		return scene;
	}
}
