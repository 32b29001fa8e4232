/*
 * Pointer enter and exit on this object set the shared State.isOverGarbage flag, which Element
 * checks on mouse release to decide whether to destroy the dragged element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Garbage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool isOver;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("Mouse enter");
        State.isOverGarbage = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("Mouse exit");
        State.isOverGarbage = false;
    }
}
