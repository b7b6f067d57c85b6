using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// a dialogue node on the overmap, or a saved bookmark on the bookmark page
public class OvermapBtn : MonoBehaviour, IPointerClickHandler
{
	public Button myBtn;
	public SuperTextMesh myTxt;
	public bool isBookmark;
	public MMEngine MM;
	public string DialToLaunch;

	public void OnPointerClick (PointerEventData eventData)
	{
		if (!myBtn.interactable) {
			return;
		}
		MM.queuedDial = DialToLaunch;
		if (isBookmark) {
			MM.LoadBMBtn.interactable = true;
			MM.DeleteBMBtn.interactable = true;
			return;
		}
		MM.EnterTimelineBtn.interactable = true;
		MM.ContinueLastBtn.interactable = true;
		MM.Outcome1Btn.interactable = ShowOutcome("1", MM.Outcome1Txt);
		MM.Outcome2Btn.interactable = ShowOutcome("2", MM.Outcome2Txt);
	}

	// shows the name of an outcome that this slot has saved for this node
	bool ShowOutcome (string number, SuperTextMesh outcomeTxt)
	{
		string path = "slot" + MM.parserData.MySaveSlot + "/" + DialToLaunch + "/" + number + ".nav";
		if (!SSL.Exists(path)) {
			return false;
		}
		MMEngine.BookmarkData outcome = null;
		SSL.LoadJSON(ref outcome, path, true);
		outcomeTxt.text = outcome.CustomName;
		return true;
	}
}
