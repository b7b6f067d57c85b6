/*
 * Each time Space is pressed, appends appendThis to the referenced text mesh.
 */
using UnityEngine;

public class STMAppendExample : MonoBehaviour {
    public SuperTextMesh text;

    public string appendThis = "Hello!";

    void Update () {
        if ( Input.GetKeyDown(KeyCode.Space) )
            text.Append(appendThis);
    }
}
