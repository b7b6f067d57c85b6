/*
 * When Parse is called, it appends addToEnd to the container's text.
 */
using UnityEngine;

public class STMPreParse2 : MonoBehaviour {

    public string addToEnd = "";

    public void Parse(STMTextContainer x) {
        x.text = x.text + addToEnd;
    }
}
