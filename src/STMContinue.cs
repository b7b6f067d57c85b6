using UnityEngine;

public class STMContinue : MonoBehaviour {
    public SuperTextMesh stm;
    public KeyCode key = KeyCode.Space;
	
	// Update is called once per frame
	void Update () {
        if ( Input.GetKeyDown(key) ) {
            // One call per key press, read only on the frame the key goes down.
            stm.Continue();
        }
	}
}
