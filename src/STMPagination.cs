using UnityEngine;
using System;

public class STMPagination : MonoBehaviour {
    public SuperTextMesh originalText; //Pagination works like this: the text you see is "originalText"
    public SuperTextMesh overflowText; //"overflowText" has no text inserted into it, but if you call "OverflowLeftovers", "leftoverText"...
                                       //...will be moved into it, and can then be dealt with from overflowText.

    public void Awake() {
        // Starts empty so only leftovers ever appear here.
        overflowText.text = ""; //just in case we set the text for overflow text!
    }

    //This is probably going to used most of the time.
    public void OverflowLeftovers() {
        // An empty char array makes TrimStart strip leading whitespace, the same as passing no
        // arguments.
        overflowText.text = originalText.leftoverText.TrimStart(new char[] { }); //TrimStart gets rid of whitespace at the start if it exists. 
    }

    //But if you happen to be awaiting a callback, the one above will not work. For that, use this - it's the same thing, but as part of a callback method.
    public void OverflowLeftovers(SuperTextMesh stm) {
        overflowText.text = stm.leftoverText.TrimStart(new char[] { }); //TrimStart gets rid of whitespace at the start if it exists. 
    }
}
