using UnityEngine;
using UnityEngine.EventSystems;

// a clickable link placed on the text by STMEventInterpreter; a click shows the message it carries
public class STMSampleLink : MonoBehaviour, IPointerClickHandler
{
	public string linkName;

	public void OnPointerClick (PointerEventData eventData)
	{
		Debug.Log(linkName);
	}
}
