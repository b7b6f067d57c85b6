/*
 * One choice button of a dialogue. Hovering puts its HoverData in MMEngine's mouseover text. A
 * click on an interactable button takes energyCost from every int named "Energy", applies
 * onCompleteFunction as a left portrait or a pronoun change, records choiceNmbr and asks MMEngine
 * to progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// one choice of a dialogue, set up by MMEngine.initChoiceBtn
public class ChoiceBtn : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler
{
	public int choiceNmbr;
	public MMEngine MMgr;
	public string HoverData;
	// "yourGender:…", "theirGender:…" or "left:…", applied when chosen
	public string onCompleteFunction;
	public int energyCost;

	public void OnPointerEnter (PointerEventData eventData)
	{
		MMgr.MouseoverContent.text = HoverData;
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (!GetComponent<Button>().interactable) {
			return;
		}
		foreach (DefaultParser.IntData i in MMgr.parserData.ints) {
			if (i.name == "Energy") {
				i.data -= energyCost;
			}
		}
		if (onCompleteFunction.StartsWith("left:")) {
			MMgr.SetPortrait(new string[] { onCompleteFunction.Substring(5) }, true);
		} else {
			MMgr.adjustPronouns(onCompleteFunction);
		}
		MMgr.selectedChoice = choiceNmbr;
		MMgr.ProgressAttempt(true);
	}
}
