using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]

public class MyCamera : MonoBehaviour
{
   
    // The target we are following
    private GameObject controlCenter;
	public Transform target;
    private Transform targetRot;
	public float distance = 3.0f;
    public bool backrotation = false;
    public  bool fingerRotation = false;
    public float fingervalue;
    public float wantedHigh = 0.15f;
 
        // The height we want the camera to be above the target
	 public float height = 5.0f;

	 public float heightDamping = 2.0f;
        public float heightDamp = 2.0f;
        public float rotationDamping = 3.0f;
    void Start()
    {
        // Pitch is read from the car root, while position and yaw come from its
        // CenterOffMass/CameraFollow child.
        controlCenter = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
        targetRot =  controlCenter.transform;
        target = controlCenter.transform.Find("CenterOffMass/CameraFollow").transform;

    }

    float temp;
    Quaternion currentRotation;
    float wantedRotationAngle;
    float wantedHeight;

    float currentRotationAngle;
    float currentHeight;
    void FixedUpdate()
    {
        // Both transforms are found again whenever the followed object has been destroyed.
        if (target == null)
        {
            controlCenter = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            target = controlCenter.transform.Find("CenterOffMass/CameraFollow").transform;
            targetRot = controlCenter.transform;
        }
        // localEulerAngles.x is in 0..360, so it is mapped to -180..180 to keep a small tilt
        // small. For example, 350 becomes -10, and after the /20 that is -0.5.
        if (targetRot.localEulerAngles.x > 180)
        {
            temp = targetRot.localEulerAngles.x - 360;
        }
        else
        {
            temp = targetRot.localEulerAngles.x;
        }
        temp = temp / 20;
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so all damping here is applied per
        // physics step.
        height = Mathf.Lerp(height, temp+wantedHigh, heightDamp * Time.deltaTime);

        // Calculate the current rotation angles
        wantedRotationAngle = target.eulerAngles.y;
        wantedHeight = target.position.y + height;

        currentRotationAngle = transform.eulerAngles.y;
        currentHeight = transform.position.y;

        //-180 is added at y axis if camera shd race to back of car 
        if (backrotation)
        {
            // Adding -180 to the yaw puts the camera ahead of the car looking back, and the height
            // offset is mirrored below the follow point, plus wantedHigh.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, -180 + wantedRotationAngle, rotationDamping * Time.deltaTime);
            wantedHeight = target.position.y+(-height+wantedHigh);

        }
        else if (fingerRotation)
        {
           // fingervalue is the pointer's screen x, set by CameraTouch, and it is added to the yaw
           // as degrees.
           currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, fingervalue + wantedRotationAngle, rotationDamping * Time.deltaTime);
        }
        else
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);


        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = target.position;
        // This offsets along the yaw only. The height is overwritten next, and LookAt must come
        // last so it aims from the final position.
        transform.position -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        // Always look at the target
        transform.LookAt(target);
      
        
    }

}
