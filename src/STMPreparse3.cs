using UnityEngine;

public class STMPreparse3 : MonoBehaviour { //A replacement that uses a tag to replace other bits of text - so we can have some control about what is replaced!

    public string textTag = "transcribe";

    public void Parse(STMTextContainer x) {
        string startTag = "<" + textTag + ">";
        string endTag = "</" + textTag + ">";

        int start;
        do {
            start = (x.text.IndexOf(startTag));

            int end = (start > -1 ? x.text.IndexOf(endTag, start) : -1);

            // Without a closing tag, replacement runs to the end of the text.
            if (end == -1)
                end = x.text.Length;
            else
                x.text = x.text.Remove(end, endTag.Length); //get rid of the ending tag

            if (start > -1) {
                x.text = x.text.Remove(start, startTag.Length); //get rid of the starting tag
                // Removing the start tag shifts the end left by its length.
                end = end - startTag.Length;
                Replace(x, start, end);
            }
        } while (start > -1);
    }

    //You cannot have nested tags, and the text you're hoping to get rid of that includes < and > won't be fully removed (in this case the A). 
    void Replace(STMTextContainer x, int startingPoint, int endingPoint) {
        int currentIndex = startingPoint;
        bool success = true;
        // Runs once per original character; currentIndex skips over the inserted text, e.g. "ab"
        // becomes "aaabbb" with the index going 0, 3, 6.
        for (int i = startingPoint; i < endingPoint; i++) {
            string str = x.text[currentIndex].ToString();

            // Characters after "<" up to ">" are left as they are, so tags inside survive.
            if (str == "<") {
                success = false;
            } else if (str == ">") {
                success = true;
            }

            if (success) {
                // Matched upper-cased, so "a" and "A" both become lowercase "aaa".
                switch (x.text[currentIndex].ToString().ToUpper()) {
                    case "A":
                        str = "aaa";
                        break;
                    case "B":
                        str = "bbb";
                        break;
                    default:
                        break;
                }
                x.text = x.text.Remove(currentIndex, 1);
                x.text = x.text.Insert(currentIndex, "" + str);
            }

            currentIndex += str.Length;
        }
    }
}
