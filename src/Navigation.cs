/*
 * Turns this object toward a destination on the horizontal plane every frame. Once setDestination
 * has been called, it also writes the distance in whole metres into the "Navigation Distance"
 * text. startNavigation and stopNavigation show or hide the arrow and the label.
 */
using UnityEngine;

public class Navigation : MonoBehaviour
{

    public Vector3 destination;

    MeshRenderer navDistance;
    TextMesh navDistanceText;
    int distance;

    bool measureDistance;




    void Start()
    {

        navDistance = GameObject.Find("Navigation Distance").GetComponent<MeshRenderer>();
        navDistanceText = GameObject.Find("Navigation Distance").GetComponent<TextMesh>();
    }



    // Update is called once per frame
    void Update()
    {
        // Using its own height for y keeps the rotation to turning around the vertical axis.
        this.gameObject.transform.LookAt(new Vector3(destination.x, this.transform.position.y, destination.z));

        if (measureDistance)
        {
           
            // The cast truncates, so 12.9 m shows as "loc: 12m".
            distance = (int)Vector3.Distance(this.gameObject.transform.position, destination);
            navDistanceText.text = "loc: " + distance + "m";
        }
       

        
    }

    public void startNavigation()
    {

        this.gameObject.transform.Find("navigation").GetComponent<MeshRenderer>().enabled = true;
        navDistance.enabled = true;
        navDistanceText.text = "loc: 0m";


    }

    public void stopNavigation()
    {

        measureDistance = false;
        navDistance.enabled = false;
        this.gameObject.transform.Find("navigation").GetComponent<MeshRenderer>().enabled = false;


    }

    public void setDestination(Vector3 des)
    {
        destination = des;
        measureDistance = true;
    }
}
