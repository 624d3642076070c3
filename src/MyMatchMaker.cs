/*
 * Wraps Unity's match maker for internet games. startMultiplayer enables it on the network
 * manager. CreateServer, joinGame and the two list calls send requests whose callbacks update the
 * UI: a created match starts a host, a joined match starts a client, and a failure restores the
 * previous canvas with a log message. The listing callback clears old rows and shows up to
 * tableMaxList matches per call, advancing refreshCount so that repeated refreshes page through
 * larger results. ListGame rows write somethingClicked and gameTojoin back here.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Networking.Match;
using UnityEngine.Networking;
using System.Collections.Generic;
public class MyMatchMaker : MonoBehaviour
{
    private MyNetworkManager network;
    /// <summary>
    /// Last non-empty listing result; an empty or failed listing leaves it as it was, so row
    /// indices keep referring to it.
    /// </summary>
    public List<MatchInfoSnapshot> match;
    private MultiplayerGames listgame;
    private GameObject listgamesonline;
    private Canvas loading, main, cserver;
    private Text message, smessage;
    public bool somethingClicked;
    public int gameTojoin;
    private int tableMaxList = 14;
    private int tables;
    private int[] tablegames;
    /// <summary>
    /// refreshCount is the first match index of the next page, and maintainCount is the end bound
    /// of the current one.
    /// </summary>
    private int refreshCount, maintainCount;
    public void Start()
    {
        network = gameObject.GetComponent<MyNetworkManager>();
        listgame = GameObject.FindGameObjectWithTag("uimultiplayer").GetComponent<MultiplayerGames>();
        listgamesonline = GameObject.FindGameObjectWithTag("onlinegame");
        loading = GameObject.FindGameObjectWithTag("loadingscreen").GetComponent<Canvas>();
        main = GameObject.FindGameObjectWithTag("secondchoosemenu").GetComponent<Canvas>();
        cserver = GameObject.FindGameObjectWithTag("createserver").GetComponent<Canvas>();
        message = GameObject.FindGameObjectWithTag("logmessage").GetComponent<Text>();
        smessage = GameObject.FindGameObjectWithTag("smessage").GetComponent<Text>();
    }
    public void startMultiplayer()
    {
        network.StartMatchMaker();
        listgamesonline = GameObject.FindGameObjectWithTag("onlinegame");
    }
    public void CreateServer(string name)
    {
        // Advertised five-player match with an empty password, empty addresses and zero skill and
        // domain; the result goes to OnMatchCreate.
        network.matchMaker.CreateMatch(name, 5, true, "","","",0,0, OnMatchCreate);
    }
    public void joinGame(int order)
    {
        // order comes from a ListGame row, so it is only meaningful against the match list that
        // built those rows.
        network.matchMaker.JoinMatch(match[order].networkId,"","","", 0, 0, OnJoinInternetMatch);
    }
    public void getMatchesOnServer()
    {
        // Asks for the first page of up to ten matches with no name filter, leaving out private
        // matches.
        network.matchMaker.ListMatches(0, 10, string.Empty, true, 0, 0, OnInternetMatchList);        
    }
    public void FindInternetMatch(string matchName)
    {
        network.matchMaker.ListMatches(0, 10, matchName, true, 0, 0, OnInternetMatchList);
    }
    private void OnInternetMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matches)
    {
        // Old rows are removed in every outcome, including failure, before any new row is added.
        destroyOldList();
        if (success)
        {
            if (matches.Count != 0)
            {
                message.text = string.Empty;
                match = matches;
                // After the last page, the next refresh starts again at the first.
                if (refreshCount >= match.Count)
                {
                    refreshCount = 0;
                }
                // For example, with 20 matches the first call shows rows 0-13 and sets
                // refreshCount to 14. The next call sets maintainCount to 28, shows 14-19, reaches
                // i = 20, resets refreshCount to 0 and returns.
                if (match.Count > tableMaxList)
                {
                    maintainCount = refreshCount + tableMaxList;
                }
                else
                {
                    // A short list fits on one page; the addition after the loop still raises
                    // refreshCount, and the check above puts it back to 0 on the next call (5
                    // matches: 14 >= 5).
                    maintainCount = match.Count;
                    refreshCount = 0;
                }
                for (int i = refreshCount; i < maintainCount; i++)
                {
                    if (match.Count <= i)
                    {
                        refreshCount = 0;
                        return;
                    }
                    GameObject temp = (GameObject)Instantiate(Resources.Load("OnlineGame/Server"));
                    temp.transform.Find("NameofServer").GetComponent<Text>().text = match[i].name;
                    temp.transform.Find("PlayerOnServer").GetComponent<Text>().text = match[i].currentSize.ToString() + "/5";
                    temp.transform.parent = listgamesonline.transform;
                    // Set after parenting, because assigning transform.parent keeps the world
                    // scale and changes the local one.
                    temp.transform.localScale = new Vector3(1, 1.9f, 0);
                    // i is the row's index into match; ListGame later hands it to joinGame through
                    // gameTojoin.
                    temp.GetComponent<ListGame>().setOrder(i);
                    temp.GetComponent<ListGame>().setClickable(true);
                    temp.GetComponent<ListGame>().setName(match[i].name);                    
                }
                refreshCount = refreshCount + tableMaxList;
            }
            else
            {
                Debug.Log("No matches in requested room!");
                GameObject temp = (GameObject)Instantiate(Resources.Load("OnlineGame/Server"));
                temp.transform.Find("NameofServer").GetComponent<Text>().text = "No Game Online";
                temp.transform.Find("PlayerOnServer").GetComponent<Text>().text = string.Empty;
                temp.GetComponent<ListGame>().setClickable(false);
                temp.transform.parent = listgamesonline.transform;
                temp.transform.localScale = new Vector3(1, 1.9f, 0);
            }
        }
        else
        {
            Debug.LogError("Couldn't connect to match maker");
            GameObject temp = (GameObject)Instantiate(Resources.Load("OnlineGame/Server"));
            temp.transform.Find("NameofServer").GetComponent<Text>().text = "No Internet";
            temp.transform.Find("PlayerOnServer").GetComponent<Text>().text = string.Empty;
            temp.GetComponent<ListGame>().setClickable(false);
            temp.transform.parent = listgamesonline.transform;
            temp.transform.localScale = new Vector3(1, 1.9f, 0);

        }
    }
    private void OnJoinInternetMatch(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        if (success)
        {
            message.text = string.Empty;
            // The loading canvas stays up while the client connects; on failure the main menu
            // canvas comes back with the log text.
            network.StartClient(matchInfo);
        }
        else
        {
            message.text = "Log: Failed to join game!";
            loading.enabled = false;
            main.enabled = true;
        }
    }
    public void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        if (success)
        {
            NetworkServer.Listen(matchInfo, 9000);
            network.StartHost(matchInfo);
        }
        else
        {
            smessage.text = "Log: Failed to start server!";
            loading.enabled = false;
            cserver.enabled = true;
        }
    }
    public void destroyOldList()
    {
        // Any row meant to be cleared on refresh must carry the gameontheline tag.
        GameObject[] l = GameObject.FindGameObjectsWithTag("gameontheline");
        for(int i = 0; i < l.Length; i++)
        {
            Destroy(l[i]);
        }
    }
}
