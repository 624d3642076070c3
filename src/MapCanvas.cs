/*
 * Button handlers for the map screen, each turning grey on press and acting on release. Set arms
 * the map for one tap. Cancel clears the destination and, when the local car is the taxi clone,
 * also stops the taxi job. OK and exit both close the canvas and restore the saved cameras and
 * canvases.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapCanvas : MonoBehaviour {
    public Map map;
    public Image set;
    public Image cancel;
    public Image ok;
    public Image exit;
    public Canvas mapCanvas;

    public void upCancel()
    {
        cancel.color = Color.white;
        if(map.localPlayer.name == "TaxiCar(Clone)")
        {
            GameObject.FindGameObjectWithTag("taxicenter").GetComponent<TaxiManagement>().stopJob();
        }
        map.destinationCanceled();
    }
    public void downCancel()
    {
        cancel.color = Color.grey;
    }

    public void upSet()
    {
        set.color = Color.red;
        map.setDestination = true;
        map.onetime = true;
    }
    public void downSet()
    {
        set.color = Color.grey;
    }
    public void upOK()
    {
        ok.color = Color.white;
        mapCanvas.enabled = false;
        map.hideMap();
    }
    public void downOK()
    {
        ok.color = Color.grey;
    }
    public void upExit()
    {
        exit.color = Color.white;
        mapCanvas.enabled = false;
        map.hideMap();
    }
    public void downExit()
    {
        exit.color = Color.grey;
    }
}
