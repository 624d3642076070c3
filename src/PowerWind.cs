using UnityEngine;

/// <summary>
/// Spins a turbine around its local x axis; the angles are radians because EulerAngles is used.
/// </summary>
public class PowerWind : MonoBehaviour {
    public float x;
    public float y = 1.57f, z = -1.6f;
    public float windrotation;
	// Update is called once per frame
	void Update () {
        // x keeps growing without bound as it accumulates.
        transform.localRotation = Quaternion.EulerAngles(new Vector3(x+= Time.deltaTime* windrotation,y,z));
	}
}
