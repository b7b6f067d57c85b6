/*
 * Moves and resizes this RectTransform to cover the printed text's bounds each time the text
 * prints.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class STMMatchRect : MonoBehaviour {
    RectTransform tr;

    public SuperTextMesh stm;

    public Vector2 size;

    public Vector2 offset;

    public void OnEnable() {
        // Subscribing here and unsubscribing in OnDisable means a disabled rect stops following
        // the text.
        stm.OnPrintEvent += Match;
        tr = GetComponent<RectTransform>();
    }

    public void OnDisable() {
        stm.OnPrintEvent -= Match;
    }

    public void Match() {
        // Height is top y minus bottom y, which is positive because text bounds run downward; the
        // offset is the bottom-left corner, matching pivot zero.
        size.x = stm.bottomRightTextBounds.x - stm.topLeftTextBounds.x;
        size.y = -stm.bottomRightTextBounds.y + stm.topLeftTextBounds.y;

        offset.x = stm.t.position.x + stm.rawTopLeftBounds.x;
        offset.y = stm.t.position.y - (size.y) - (stm.rawTopLeftBounds.y);

        tr.sizeDelta = size;
        tr.position = offset;
        tr.pivot = Vector2.zero;
    }
}
