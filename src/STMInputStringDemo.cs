using UnityEngine;

public class STMInputStringDemo : MonoBehaviour {
    public SuperTextMesh rawstm;
    public SuperTextMesh stm;

    void Update() {
        string input = Input.inputString;

        //If we press backspace, get rid of the last character
        if ( Input.GetKeyDown(KeyCode.Backspace) && rawstm.text.Length > 0 ) {
            rawstm.text = rawstm.text.Substring(0, rawstm.text.Length-1);
            rawstm.Rebuild();
        }

        //Otherwise, check if each character added is a valid one...
        for (int i = 0,l=input.Length; i < l; i++) {
            // Skips the backspace char (8) that inputString carries, since backspace is handled
            // above.
            if (input[i] != 8) //Just being safe!
                rawstm.text += input[i];
        }

        //...and if anything was added apply it now!
        if (input.Length > 0)
            rawstm.Rebuild();
    }

    /// <summary>
    /// Copies the typed text into the second box.
    /// </summary>
    public void UpdateBox() {
        stm.Text = rawstm.text;
    }
}
