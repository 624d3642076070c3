/*
 * Reports each frame whether this object's wheel touches a collider tagged "terrain".
 * terrainGround is true only while a ground hit exists, carries that tag and the wheel is
 * grounded; otherwise it is false.
 */
using UnityEngine;

public class CarTerrainSound : MonoBehaviour
{

    public bool terrainGround;

    WheelCollider wheel;
    WheelHit hit;

    // Use this for initialization
    void Start()
    {
        wheel = gameObject.GetComponent<WheelCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (wheel.GetGroundHit(out hit))
        {
            if (hit.collider.tag == "terrain" && wheel.isGrounded)
            {
                terrainGround = true;
            }
            else
            {
                terrainGround = false;
            }
        }
        else
        {
            terrainGround = false;
        }
    }
}
