using UnityEngine;

public static class STMExtensionSample {
    //just a silly thing to pre-prend a string before this set text
    public static void SetTextWithStringAtStart(this SuperTextMesh stm, string extra) {
        stm.text = extra + stm.text;
    }

	//just a silly thing to UPPERCASE everything, woo!
	public static void SetUppercaseText(this SuperTextMesh superTextMesh, string newText) {
		// ToUpper follows the current culture.
		superTextMesh.text = newText.ToUpper();
	}
}
