using UnityEngine;

public class STMPreParse : MonoBehaviour { //A very simple replacement.

    public string addToStart = "";

    /// <summary>
    /// Runs on every parse; the empty default leaves text unchanged.
    /// </summary>
    public void Parse(STMTextContainer x) {
        x.text = addToStart + x.text;
    }
}
