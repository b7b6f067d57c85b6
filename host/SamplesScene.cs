// The text samples scene, built in code: one object for each STM sample, hooked up as its sample
// scene would be, with buttons for the calls that a sample scene binds to buttons.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SamplesScene
{
	/// <summary>
	/// Each sample sits on its own root object at x 0, with y stepping down, and showPositions
	/// makes Print add positions and sizes.
	/// </summary>
	public static Host Build()
	{
		Host host = new Host { showPositions = true };
		GameObject prefabs = new GameObject("Prefabs");
		// Hidden so that its templates are neither printed nor sent messages, though Host.Start
		// still fills their null fields.
		prefabs.SetActive(false);

		SuperTextMesh append = Text("AppendText", 0);
		append.gameObject.AddComponent<STMAppendExample>().text = append;

		SuperTextMesh continued = Text("ContinueText", -2);
		STMContinue continuer = continued.gameObject.AddComponent<STMContinue>();
		continuer.stm = continued;
		continuer.key = KeyCode.Return;
		// Setting text reads up to the first <pause>, so only "Once" shows until reading goes on.
		continued.text = "Once<pause> upon<pause> a time.";

		SuperTextMesh events = Text("EventText", -4);
		STMEventInterpreter interpreter = events.gameObject.AddComponent<STMEventInterpreter>();
		interpreter.link = Prefab("Link", prefabs).AddComponent<STMSampleLink>();
		interpreter.bgPrefab = Prefab("Background", prefabs).AddComponent<SpriteRenderer>();
		interpreter.linePrefab = Prefab("Line", prefabs).AddComponent<SpriteRenderer>();
		interpreter.confetti = Prefab("Confetti", prefabs);
		interpreter.au = events.gameObject.AddComponent<AudioSource>();
		interpreter.myClip = Resources.Load<AudioClip>("Music_SFX/Theme");
		// The listener is added before the text because setting text reads at once and raises each
		// <e=name> it passes, with the info of the letter that follows.
		events.OnCustomEvent.AddListener(interpreter.DoEvent);
		events.text = "<e=printpos>a<e=link>b<e=bg>c<e=underline>d<e=strike>e<e=confetti>f<e=playSound>g<e=sparkle>h";

		SuperTextMesh typed = Text("TypedText", -6);
		STMInputStringDemo typing = typed.gameObject.AddComponent<STMInputStringDemo>();
		typing.rawstm = typed;
		typing.stm = Text("Box", -7);
		// Parented to the typed text, so it prints indented under TypedText.
		STMFakeCaret caret = new GameObject("Caret").AddComponent<STMFakeCaret>();
		caret.stm = typed;
		caret.transform.SetParent(typed.transform);
		new GameObject("MatchRect", typeof(RectTransform)).AddComponent<STMMatchRect>().stm = typed;

		SuperTextMesh original = Text("OriginalText", -9);
		STMPagination pagination = new GameObject("Pagination").AddComponent<STMPagination>();
		pagination.originalText = original;
		pagination.overflowText = Text("OverflowText", -12);
		// This is set before the text, which rebuilds at once: with 2 lines shown, "\nLine
		// three\nLine four" becomes leftoverText for OverflowLeftovers.
		original.lineLimit = 2;
		original.text = "Line one\nLine two\nLine three\nLine four";

		SuperTextMesh parsed = Text("PreParseText", -15);
		STMPreParse prefix = parsed.gameObject.AddComponent<STMPreParse>();
		prefix.addToStart = "[";
		STMPreParse2 suffix = parsed.gameObject.AddComponent<STMPreParse2>();
		suffix.addToEnd = "]";
		STMPreparse3 transcriber = parsed.gameObject.AddComponent<STMPreparse3>();
		// The three listeners change the same container in the order added, and they are in place
		// before the text below is set, so the first build already passes through them.
		parsed.OnPreParse.AddListener(prefix.Parse);
		parsed.OnPreParse.AddListener(suffix.Parse);
		parsed.OnPreParse.AddListener(transcriber.Parse);
		parsed.text = "A <transcribe>cab</transcribe> and a <transcribe>bab";

		// Each button is a root object bound straight to a delegate, not through Host.Call.
		ButtonFor("UpdateBoxBtn", typing.UpdateBox);
		ButtonFor("OverflowBtn", pagination.OverflowLeftovers);
		// UnityAction takes no arguments, so lambdas fix them.
		ButtonFor("PrefixBtn", () => append.SetTextWithStringAtStart(">> "));
		ButtonFor("UppercaseBtn", () => append.SetUppercaseText("loud text"));
		ButtonFor("ClearLinksBtn", interpreter.ClearLinks);
		ButtonFor("ClearBGsBtn", interpreter.ClearBGs);
		ButtonFor("ClearUnderlinesBtn", interpreter.ClearUnderlines);
		ButtonFor("ClearStrikethrusBtn", interpreter.ClearStrikethrus);
		ButtonFor("DebugResetBtn", interpreter.DebugReset);
		return host;
	}

	static SuperTextMesh Text(string name, float y)
	{
		SuperTextMesh text = new GameObject(name).AddComponent<SuperTextMesh>();
		text.transform.position = new Vector3(0, y, 0);
		return text;
	}

	static GameObject Prefab(string name, GameObject prefabs)
	{
		GameObject prefab = new GameObject(name);
		prefab.transform.SetParent(prefabs.transform);
		return prefab;
	}

	static void ButtonFor(string name, UnityAction call)
	{
		new GameObject(name).AddComponent<Button>().onClick.AddListener(call);
	}
}
