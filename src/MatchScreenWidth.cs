/*
 * Once at Start, stretches the object's x scale to the screen width in pixels while keeping y and
 * z; later resolution changes are not followed.
 */
using UnityEngine;

public class MatchScreenWidth : MonoBehaviour
{
    void Start()
    {
        gameObject.GetComponent<Transform>().localScale = new Vector3(Screen.width, gameObject.GetComponent<Transform>().localScale.y, gameObject.GetComponent<Transform>().localScale.z);


    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
