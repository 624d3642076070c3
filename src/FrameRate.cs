using UnityEngine;

public class FrameRate : MonoBehaviour {


	private Camera camera;
	// Use this for initialization

	void Awake()
	{

		camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		// Capped at 30 frames per second.
		Application.targetFrameRate = 30;
		setlayerCullingDistance();
	}
		
	//this method sets the distance of the objects that i want to appear or not by setting its layer in the editor and putting in the cameraclipping array the distance i want to apper from camera.
	void setlayerCullingDistance()
	{

		// Unity expects 32 entries, one per layer; a zero keeps the camera's far clip plane for
		// that layer, so only layers 11 to 14 are culled nearer.
		float[] distances = new float[32];
		distances [11] = 90f;
		distances [12] = 400f;
		distances [13] = 250f;
		distances [14] = 200f;
		camera.layerCullDistances = distances;
	}
}
