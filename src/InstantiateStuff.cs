/*
 * Spawns the prefab at a given index of thingsToInstantiate under the cursor, 10 units in front of
 * the main camera; an index outside the array throws.
 */
using UnityEngine;

public class InstantiateStuff : MonoBehaviour
{
    public GameObject[] thingsToInstantiate;
    private Vector3 CameraWorldManipVector;
    private const float distanceInFrontOfCamera = 10f;
    void Start()
    {

    }

    void Update()
    {
        

       
    }

    /// <summary>
    /// The inner three-argument call resolves to Object.Instantiate, not to this int overload.
    /// </summary>
    public void Instantiate(int index)
    {
        CameraWorldManipVector = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceInFrontOfCamera);
        Instantiate(thingsToInstantiate[index], Camera.main.ScreenToWorldPoint(CameraWorldManipVector), new Quaternion());
    }
}
