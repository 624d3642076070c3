/*
 * Fills the online-games container with one Server prefab row per entry in MyMatchMaker.match,
 * showing its name and its player count out of five. When that list is empty it adds a single "No
 * Game Online" row instead. Rows go under the object tagged onlinegame, found in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerGames : MonoBehaviour
{
    private MyMatchMaker onlinegames;
    private GameObject listgamesonline;
    private int numgames;
    // Use this for initialization
    void Start()
    {
        listgamesonline = GameObject.FindGameObjectWithTag("onlinegame");
        onlinegames = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyMatchMaker>();
    }

    public void tableData()
    {
        if (onlinegames.match.Count != 0)
        {
            for (int i = 0; i < onlinegames.match.Count; i++)
            {
                GameObject temp = (GameObject)Instantiate(Resources.Load("OnlineGame/Server"));
                temp.transform.Find("NameofServer").GetComponent<Text>().text = onlinegames.match[i].name;
                // The /5 matches the five-player size that MyMatchMaker passes to CreateMatch.
                temp.transform.Find("PlayerOnServer").GetComponent<Text>().text = onlinegames.match[i].currentSize.ToString() + "/5";
                temp.transform.parent = listgamesonline.transform;
            }
        }
        else
        {
            GameObject temp = (GameObject)Instantiate(Resources.Load("OnlineGame/Server"));
            temp.transform.Find("NameofServer").GetComponent<Text>().text = "No Game Online";
            temp.transform.Find("PlayerOnServer").GetComponent<Text>().text = string.Empty;
            temp.transform.parent = listgamesonline.transform;
        }
    }
}
