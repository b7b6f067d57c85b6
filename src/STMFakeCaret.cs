using UnityEngine;

public class STMFakeCaret : MonoBehaviour {
    public SuperTextMesh stm; //the stm this caret is following

    public Vector3 offset; //how much to offset the caret by, if at all

    void Update() {
        // Checks that there is text info and a printed character before indexing into it.
        if (stm != null && stm.info.Count > 0 && stm.latestNumber > -1) {
            // On a line break the caret keeps its last position.
            if (stm.hyphenedText[stm.latestNumber] != '\n')
            {
                STMTextInfo info = stm.info[stm.latestNumber];
                // Character position plus its advance puts the caret just past the latest
                // character.
                transform.localPosition = info.pos + info.Advance(stm.characterSpacing, stm.quality) + offset;
            }
        }
    }
}
