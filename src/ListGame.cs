/*
 * One row of the online game list. MyMatchMaker sets its match index, its name and whether it
 * reacts to presses. Pressing darkens it; releasing a clickable row shows its name in the shared
 * server-name text and tells MyMatchMaker which match to join.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListGame : MonoBehaviour
{
    private Text servername;
    private Image img;
    private MyMatchMaker network;
    private int order;
    private string name;
    private bool clickable;
    
    // Use this for initialization
    void Start()
    {
        img = this.gameObject.GetComponent<Image>();
        servername = GameObject.FindGameObjectWithTag("gamenameserver").GetComponent<Text>();
        network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyMatchMaker>();
        img.color = Color.gray;
    }
    public void setOrder(int orders)
    {
        order = orders;
    }
    public int getOrder()
    {
        return order;
    }
    public void setName(string n)
    {
        name = n;
    }
    public void setClickable(bool b)
    {
        clickable = b;
    }
    public void up()
    {
        // Placeholder rows such as "No Game Online" are made non-clickable, so they ignore
        // presses.
        if (!clickable)
        {
            return;
        }
        img.color = Color.gray;
        servername.text = name;
        network.somethingClicked = true;
        network.gameTojoin = order;
    }
    public void down()
    {
        if (!clickable)
        {
            return;
        }
        img.color = Color.black;
    }
}
