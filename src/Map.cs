/*
 * Switches the view to a top-down map and lets the player tap a destination for navigation.
 * showMap saves the enabled state of every camera found at Start and of each control canvas, then
 * enables only cameras tagged map. hideMap restores those saved states, so showMap must run before
 * it. While setDestination is true, the first touch that begins becomes a world point, which is
 * handed to navigation and marked with two markers. onetime stops a second tap from setting it
 * again until the set button or a cancel re-arms it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{

    private Vector3 worldPos = new Vector3(0,0,0);
    private Vector3 touchPos = new Vector3(0, 0, 0);
    private Camera cam;
    private Camera[] allCameras;
    /// <summary>
    /// Matches allCameras by index and is sized at Start, so cameras created later are neither
    /// saved nor restored.
    /// </summary>
    private bool[] camerasState;
    public MapCanvas mapCanvas;
    public Canvas[] controlcanvas;
    private bool[] canvasState;
    public GameObject locationToGetTo;
    public Navigation navigation;
    public bool setDestination = false;
    public GameObject localPlayer;
    public GameObject playerToFollow;
    public GameObject locationToGetToItem;
    public bool onetime = true;
    
   
	// Use this for initialization
	void Start ()
    {
        cam = gameObject.GetComponent<Camera>();
        allCameras = FindObjectsOfType<Camera>();
        camerasState = new bool[allCameras.Length];
        canvasState = new bool[controlcanvas.Length];
    }

	
	// Update is called once per frame
	void Update ()
    {
        if(setDestination)
        {
            if(Input.touchCount > 0) 
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // The touch position has z 0, so the point is taken at the camera's own plane;
                    // destinationSet uses only its x and z for the ground marker.
                    worldPos = cam.ScreenToWorldPoint(Input.GetTouch(0).position);
                    if(onetime)
                    {
                        navigation.setDestination(worldPos);
                        navigation.startNavigation();
                        destinationSet();
                        onetime = false;
                    }
                    
                }
            }  
        }
	}


    public void showMap()
    {
        playerToFollow.SetActive(true);
        localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
        // Moves the follow object over the local car while keeping its own height.
        playerToFollow.transform.position = new Vector3(localPlayer.transform.position.x, playerToFollow.transform.position.y, localPlayer.transform.position.z);
        for (int i = 0; i < allCameras.Length; i++)
        {
            camerasState[i] = allCameras[i].enabled;
            if (allCameras[i].tag == "map")
            {
                allCameras[i].enabled = true;
            }
            else
            {
                allCameras[i].enabled = false;
            }
        }
        for (int i = 0; i < controlcanvas.Length; i++)
        {
            canvasState[i] = controlcanvas[i].enabled;
            controlcanvas[i].enabled = false;
        }
        // hideMap leaves mapCanvas alone; MapCanvas disables it before calling hideMap.
        mapCanvas.mapCanvas.enabled = true;
    }

    public void hideMap()
    {
        playerToFollow.SetActive(false);
        for (int i = 0; i < allCameras.Length; i++)
        {
            allCameras[i].enabled = camerasState[i];
        }
        for (int i = 0; i < controlcanvas.Length; i++)
        {
            controlcanvas[i].enabled = canvasState[i];
        }
    }

    /// <summary>
    /// Undoes a destination: hides both markers, stops navigation, re-arms onetime and sets the set
    /// button back to white.
    /// </summary>
    public void destinationCanceled()
    {
        onetime = true;
        locationToGetTo.SetActive(false);
        navigation.stopNavigation();
        setDestination = false;
        mapCanvas.set.color = Color.white;
        locationToGetToItem.SetActive(false);
    }

    public void destinationSet()
    {
        locationToGetToItem.SetActive(true);
        locationToGetTo.SetActive(true);
        locationToGetToItem.transform.position = new Vector3(worldPos.x, locationToGetToItem.transform.position.y, worldPos.z);
        locationToGetTo.transform.position = worldPos;
        setDestination = false;
        mapCanvas.set.color = Color.green;
    }
}
