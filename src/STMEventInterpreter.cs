/*
 * Reacts to named text events from a SuperTextMesh by spawning objects or playing sounds at the
 * triggering character. DoEvent picks a branch from the event string and turns the character's
 * local positions into world points by adding this object's position. Spawned links, backgrounds,
 * underlines and strikethroughs are kept in lists. The matching Clear methods destroy those
 * objects and empty the lists; nothing else here removes them.
 */
using System.Collections.Generic;
using UnityEngine;

public class STMEventInterpreter : MonoBehaviour
{

    SuperTextMesh _stm;
    /// <summary>
    /// Looks up the SuperTextMesh on this GameObject on first use and caches it, looking again
    /// whenever the cache is null.
    /// </summary>
    public SuperTextMesh stm
    {
        get
        {
            if (_stm == null)
            {
                _stm = GetComponent<SuperTextMesh>();
            }
            return _stm;
        }
    }

    List<STMSampleLink> allLinks = new List<STMSampleLink>();
    List<SpriteRenderer> allBGs = new List<SpriteRenderer>();

    /// <summary>
    /// Replaces both line lists without destroying what they held, so those objects stay in the
    /// scene but the Clear methods can no longer reach them.
    /// </summary>
    [ContextMenu("DebugReset")]
    public void DebugReset()
    {
        allStrikethrus = new List<SpriteRenderer>();
        allUnderlines = new List<SpriteRenderer>();
    }

    public GameObject confetti;
    
    public AudioSource au;
    public AudioClip myClip;

    [HideInInspector]
    public List<SpriteRenderer> allStrikethrus = new List<SpriteRenderer>();
    [HideInInspector]
    public List<SpriteRenderer> allUnderlines = new List<SpriteRenderer>();
    
    public void DoEvent(string s, STMTextInfo info)
    {
        // Character info is local to the text, so only this object's position is added to get
        // world points.
        Vector3 center = info.Middle + transform.position;
        Vector3 bottomLeft = info.BottomLeftVert + transform.position;
        // Simple "Print Debug" event
        if (s.Contains("printpos"))
        {
            Debug.Log(info.rawIndex + " " + info.readTime + " " + s);
            Debug.DrawLine(bottomLeft, bottomLeft + Vector3.down, Color.red, 10f);
        }

        // Transcriptions
        else if (s == "transcribe")
        {
        }

        else if (s == "link")
        {
            // Centers the box on the glyph horizontally and lifts it by half the size; for
            // example, pos.x 1, TopRightVert.x 2 and size 1 give an offset of (0.5, 0.5).
            Vector3 boxTopRight = info.pos + transform.position + new Vector3((info.TopRightVert.x - info.pos.x) / 2, info.size / 2, 0);

            // Links and backgrounds are not parented, so they stay where they spawned if the text
            // moves.
            STMSampleLink i = Instantiate(link, boxTopRight, link.transform.rotation);
            i.linkName = "Custom Link Address!"; //this accesses the extra "link" component on the prefab object, and sets a message that can be read from a user!
            i.transform.localScale = new Vector3(info.size, info.size, 0.5f);

            allLinks.Add(i);
        }
        else if (s.Length >= 2 && s.Substring(0, 2) == "bg")
        {
            // just an example of how you could set a background
            Vector3 pos = info.pos + transform.position + new Vector3((info.TopRightVert.x - info.pos.x) / 2, info.size / 2, 0.2f);
            SpriteRenderer i = Instantiate(bgPrefab, pos, bgPrefab.transform.rotation);
            i.color = Color.red;
            i.transform.localScale = new Vector3(info.size, info.size, 0.5f);

            allBGs.Add(i);
        }

        //note: strikethrus and underlines are completely optional. They're included as an example to what you can do.
        else if (s == "underline")
        {
            // Centers the line on the glyph at the baseline, then applies underlineDistance and
            // shifts z by -0.01 from the glyph plane.
            Vector3 boxUnderline = info.pos + transform.position + new Vector3((info.TopRightVert.x - info.pos.x) / 2, 0, -0.01f) + underlineDistance;
            SpriteRenderer i = Instantiate(linePrefab, boxUnderline, linePrefab.transform.rotation);
            // SetParent keeps the world position, so the line follows the text from then on.
            i.transform.SetParent(transform);

            Vector3 lineScale = new Vector3(underlineWidth, underlineThickness, 1f);
            i.transform.localScale = lineScale;

            i.color = underlineColor;

            allUnderlines.Add(i);
        }

        else if (s == "strike")
        {
            Vector3 boxStrikethru = info.pos + transform.position + new Vector3((info.TopRightVert.x - info.pos.x) / 2, info.size * strikethruHeight, -0.01f);
            SpriteRenderer i = Instantiate(linePrefab, boxStrikethru, linePrefab.transform.rotation);
            i.transform.SetParent(transform);

            Vector3 lineScale = new Vector3(strikethruWidth, strikethruThickness, 1f);
            i.transform.localScale = lineScale;

            i.color = strikethruColor;

            allStrikethrus.Add(i);
        }

        // Inline confetti
        else if (s == "confetti")
        {
            // Confetti is not recorded, so no Clear method removes it.
            GameObject.Instantiate(confetti, center, confetti.transform.rotation);
        }

        // Inline music!
        else if (s == "playSound")
        {
            Debug.Log("Playing sound!");
            // PlayOneShot lets repeated events overlap instead of cutting each other off.
            au.PlayOneShot(myClip);
        }

        //list the name of something not defined here, and it will come up in the Debug.
        else
            Debug.Log("Unknown event: '" + s + "'");
    }

    [Header("Underline")]
    public Vector3 underlineDistance = new Vector3(0.02f, -0.15f, 0);
    /// <summary>
    /// Applied as localScale after parenting, so it is relative to the text's own scale.
    /// </summary>
    public float underlineWidth = 0.666667f;
    public float underlineThickness = 0.1f;
    public Color underlineColor = Color.white;

    /// <summary>
    /// strikethruHeight is kept between 0 and 1, from the baseline up to a full glyph size.
    /// </summary>
    [Header("Strikethru")]
    [Range(0, 1)]
    public float strikethruHeight = 0.3f;
    public float strikethruWidth = 0.666667f;
    public float strikethruThickness = 0.1f;
    public Color strikethruColor = Color.white;

    //for link sample
    public STMSampleLink link;

    //for a background sample
    public SpriteRenderer bgPrefab;

    //for underline/strikethru
    [Header("Underline & Strikethru")]
    public SpriteRenderer linePrefab;

    /// <summary>
    /// Destroy takes effect at the end of the frame, and the list is emptied so the next round of
    /// events starts fresh.
    /// </summary>
    public void ClearLinks()
    {
        for (int a = 0; a < allLinks.Count; a++)
        {
            Destroy(allLinks[a].gameObject);
        }
        allLinks.Clear();
    }

    public void ClearBGs()
    {
        for (int a = 0; a < allBGs.Count; a++)
        {
            Destroy(allBGs[a].gameObject);
        }
        allBGs.Clear();
    }

    public void ClearUnderlines()
    {
        // DestroyImmediate removes the line at once and also works outside play mode.
        for (int a = 0; a < allUnderlines.Count; a++)
        {
            DestroyImmediate(allUnderlines[a].gameObject);
        }
        allUnderlines.Clear();
    }

    public void ClearStrikethrus()
    {
        for (int a = 0; a < allStrikethrus.Count; a++)
        {
            DestroyImmediate(allStrikethrus[a].gameObject);
        }
        allStrikethrus.Clear();
    }
}
