/*
 * Each frame, turns this object's SpriteRenderer on or off to match the MeshRenderer found on this
 * object or its nearest parent.
 */
using UnityEngine;
 using UnityEngine.UI;

public class FollowParentActive : MonoBehaviour
{
	void Start()
    {
		
	}
	
	void Update()
    {

        if (GetComponentInParent<MeshRenderer>().enabled)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }
        else
            GetComponent<SpriteRenderer>().enabled = false;
    }
}
