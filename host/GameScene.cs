// The game scene, built in code as its Unity scene would hold it: MMEngine with one object for
// each of its public UI fields, parented under what holds it, its prefabs, sound and assets, and
// its buttons bound to its methods.
using System.Collections.Generic;
using System.Reflection;
using Fleece;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds MMEngine's scene from three tables: Layout gives each object's holder, Bindings wires
/// buttons to engine methods by name, and HiddenAtStart lists the objects switched off before
/// Host.Start runs.
/// </summary>
public static class GameScene
{
	// where the fields' objects hang; the rest hang under Canvas
	const string Layout = "DialogueTab:dialogueText,DialTextBG,DialTextScroller,LeftCharacter,RightCharacter,LeftSTAT,RightSTAT,"
		+ "RightThoughtBubble,LeftThoughtBubble,choiceBox,ContinueBtn,MouseoverContent;RightThoughtBubble:RightThoughtText;"
		+ "LeftThoughtBubble:LeftThoughtText;choiceBox:choiceParent;ContinueBtn:continueTxt;BottomTab:BackToOvermap;"
		+ "OverMapTab:OvermapGrid,EnterTimelineBtn,ContinueLastBtn,BookMarkBtn,Outcome1Btn,Outcome1Txt,Outcome2Btn,Outcome2Txt;"
		+ "SlotTab:Slot1txt,Slot1Btn,Slot1DelBtn,Slot2txt,Slot2Btn,Slot2DelBtn,Slot3txt,Slot3Btn,Slot3DelBtn;"
		+ "BookmarkTab:BookmarkGrid,LoadBMBtn,DeleteBMBtn;BookmarkSaver:BookmarkNameText,SaveBMBtn;OptionsTab:OptionsText,OptionsTextBg;"
		+ "Prefabs:OvermapPrefab,ChoiceListPrefab,TextPrefab,LockPrefab;Audio:bgm,bgm2,SFX";

	/// <summary>
	/// Each entry is "ButtonField=Method arg" and is passed to Host.Call when the button is
	/// clicked, so "Slot2DelBtn=DeleteSlotData 2" calls DeleteSlotData with 2 converted to its
	/// first parameter's type; a misspelt method only prints "no method".
	/// </summary>
	const string Bindings = "Slot1Btn=SelectSlot 1;Slot2Btn=SelectSlot 2;Slot3Btn=SelectSlot 3;Slot1DelBtn=DeleteSlotData 1;"
		+ "Slot2DelBtn=DeleteSlotData 2;Slot3DelBtn=DeleteSlotData 3;ContinueBtn=ProgressAttempt false;BackToOvermap=tmpLaunchOverMap;"
		+ "EnterTimelineBtn=LaunchDialogue;ContinueLastBtn=LaunchDialLastEntry;BookMarkBtn=tmpLaunchBookmark;Outcome1Btn=SkipToCustom 1;"
		+ "Outcome2Btn=SkipToCustom 2;SaveBMBtn=SaveBookmark;LoadBMBtn=LoadBookMark;DeleteBMBtn=DeleteBookMark";

	/// <summary>
	/// Each name must be a key of objects, either one of the three made holders or an MMEngine
	/// field, or the lookup below throws.
	/// </summary>
	const string HiddenAtStart = "DialogueTab,OptionsTab,CreditsTab,OverMapTab,BottomTab,SlotTab,BookmarkTab,BookmarkSaver,Prefabs";

	public static Host Build()
	{
		// The Host is made before any object, since its constructor clears GameObject.roots.
		Host host = new Host();
		MMEngine engine = new GameObject("MMEngine").AddComponent<MMEngine>();
		host.main = engine;
		Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
		foreach (string name in new[] { "Canvas", "Prefabs", "Audio" })
			objects[name] = new GameObject(name);

		foreach (FieldInfo field in typeof(MMEngine).GetFields())
		{
			// Only Inspector-visible fields typed GameObject or a Component get an object of the
			// field's name; other values are set by hand below.
			if (field.IsDefined(typeof(HideInInspector)) || !(field.FieldType == typeof(GameObject) || field.FieldType.IsSubclassOf(typeof(Component))))
				continue;
			GameObject g = new GameObject(field.Name);
			objects[field.Name] = g;
			// A GameObject field takes the object itself, a Transform field the object's own
			// transform, and any other component type a new instance, so field Slot1txt gets
			// object "Slot1txt" with a new component of the field's type.
			object value = field.FieldType == typeof(GameObject) ? g : field.FieldType == typeof(Transform) ? g.transform : (object)g.AddComponent(field.FieldType);
			if (value is Button button)
				button.image = g.AddComponent<Image>();
			field.SetValue(engine, value);
		}
		Dictionary<string, string> parents = new Dictionary<string, string>();
		// Groups are "holder:child,child", and a holder may itself be a child elsewhere
		// (RightThoughtBubble sits under DialogueTab), so group order does not matter; a name
		// listed twice keeps its last holder.
		foreach (string group in Layout.Split(';'))
		{
			string[] holderAndChildren = group.Split(':');
			foreach (string child in holderAndChildren[1].Split(','))
				parents[child] = holderAndChildren[0];
		}
		// Canvas stays a root; every other object goes under its listed holder, or under Canvas
		// when it is not listed.
		foreach (KeyValuePair<string, GameObject> entry in objects)
			if (entry.Key != "Canvas")
				entry.Value.transform.SetParent(objects[parents.TryGetValue(entry.Key, out string parent) ? parent : "Canvas"].transform);
		foreach (string name in HiddenAtStart.Split(','))
			objects[name].SetActive(false);

		// The overmap template gets a button, an image and a text on its own object; it hangs
		// under the hidden Prefabs, so it is not printed.
		GameObject node = engine.OvermapPrefab.gameObject;
		engine.OvermapPrefab.myBtn = node.AddComponent<Button>();
		engine.OvermapPrefab.myBtn.image = node.AddComponent<Image>();
		engine.OvermapPrefab.myTxt = node.AddComponent<SuperTextMesh>();
		engine.ChoiceListPrefab.gameObject.AddComponent<ChoiceBtn>();
		engine.LockPrefab.sprite = new Sprite { name = "Lock" };
		engine.OvermapGrid.AddComponent<GridLayoutGroup>();
		engine.OptionsText.size = 45;
		// These stay off until OvermapBtn's click on a bookmark turns them on.
		engine.LoadBMBtn.interactable = false;
		engine.DeleteBMBtn.interactable = false;
		engine.Slot1txt.text = "Slot 1";
		engine.Slot2txt.text = "Slot 2";
		engine.Slot3txt.text = "Slot 3";
		engine.LightSchemeBg = new Color32(255, 255, 255, 255);
		engine.LightSchemeText = new Color32(20, 20, 20, 255);
		engine.DarkSchemeBg = new Color32(30, 30, 30, 255);
		engine.DarkSchemeText = new Color32(230, 230, 230, 255);
		engine.BtnPressSound = new AudioClip { name = "ButtonPress" };
		engine.defaultFont = new Font { name = "Default" };
		// Read from Story.json and DefaultParser.json under Resources beside the program; each is
		// null when its file is missing.
		engine.MyStory = Resources.Load<Story>("Story");
		engine.parserData = Resources.Load<DefaultParser>("DefaultParser");
		engine.parserBackup = new DefaultParser();

		foreach (string binding in Bindings.Split(';'))
		{
			// pair is declared inside the loop, so each listener keeps its own entry.
			string[] pair = binding.Split('=');
			((Button)typeof(MMEngine).GetField(pair[0]).GetValue(engine)).onClick.AddListener(() => host.Call(pair[1]));
		}
		return host;
	}
}
