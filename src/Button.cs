/*
 * Exposes a single public GameObject reference for the inspector or other code to set.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    public GameObject element;
}
