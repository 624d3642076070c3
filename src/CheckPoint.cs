using UnityEngine;

/// <summary>
/// Keeps the checkpoint facing the main camera every frame.
/// </summary>
public class CheckPoint : MonoBehaviour {

    Transform camera;

    void Start()
    {

        camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
    }

    // Update is called once per frame
    void Update () {

        this.transform.LookAt(camera.position,Vector3.up);
	
	}
}
