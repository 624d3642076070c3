using UnityEngine;
using UnityEngine.UI;

public class LocalRefreshList : MonoBehaviour {

    private LocalGameList center;

    // Use this for initialization
    void Start ()
    {
        center = GameObject.FindGameObjectWithTag("localservers").GetComponent<LocalGameList>();
    }
	
	public void upRefresh()
    {
        gameObject.GetComponent<Image>().color = Color.white;
        // Clears the chosen game before the list is rebuilt, so no stale address stays selected.
        center.nameplayer.text = "name";  // deleting the name of the client
        center.address = "";              //  deleting the Server Address
        center.setServerList();
    }

    public void downRefresh()
    {
        gameObject.GetComponent<Image>().color = Color.grey;
    }
}
