/*
 * One entry in the local server list. setServer fills its label and address and sets whether it
 * reacts to presses. Releasing a clickable entry greys it, copies its name to the shared display
 * text and hands its address to the list controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalGame : MonoBehaviour
{

    private LocalGameList center;
    
    public Text servername;
    public Text displayname;
    private string playerAddress;
    /// <summary>
    /// False for the placeholder entry, which makes both press handlers do nothing.
    /// </summary>
    private bool clickable = false;

	void Start ()
    {
        displayname = GameObject.FindGameObjectWithTag("displaylocalname").GetComponent<Text>();
        servername = transform.GetComponentInChildren<Text>();
        center = GameObject.FindGameObjectWithTag("localservers").GetComponent<LocalGameList>();
	}

    public void setServer(string name, string address, bool click)
    {
        servername.text = name;
        playerAddress = address;
        clickable = click;
    }

    public void upLocalServer()
    {
        if(clickable)
        {
            GetComponent<Image>().color = Color.grey;
            displayname.text = servername.text;
            center.setAddressPlayer(playerAddress);
        }

    }

    public void downLocalServer()
    {
        if (clickable)
        {
            GetComponent<Image>().color = Color.black;
        }
    }
}
