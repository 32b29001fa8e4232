/*
 * Holds static flags that all elements share: who owns the drag, whether an electron is
 * highlighted, and whether the pointer is over the garbage. A highlight blocks a new drag from
 * starting, and pressing W logs the drag and highlight flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class State : MonoBehaviour
{
    public static State TheState;
    /// <summary>
    /// Element sets and clears this flag together with somethingBeingDragged, so the two always
    /// change as a pair.
    /// </summary>
    public static bool isSomethingBeingDragged;
    public static Element somethingBeingDragged;
    public Compound[] Elements;
    public static bool isSomethingBeingHighlighted;
    public static Electron electronHighlighted;
    public static bool isOverGarbage;
    public static bool overSecondHighlight;

    void Start()
    {
       
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.W))
        {
            Debug.Log("IsDrag: " + isSomethingBeingDragged + " | IsHighlight: " + isSomethingBeingHighlighted);
        }
    }
}
