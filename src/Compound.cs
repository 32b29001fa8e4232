/*
 * An empty MonoBehaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class Compound : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
