/*
 * Button handlers for the online match list. Pressing greys the refresh or search image. Releasing
 * restores white and asks MyMatchMaker to reload the server's matches or to search by the input
 * field's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SearchAndRefresh : MonoBehaviour {
    Image refresh;
    Image search;
    InputField searchfield;

    MyMatchMaker onlinedata;

    void Start () {
        refresh = GameObject.FindGameObjectWithTag("refreshlist").GetComponent<Image>();
        search = GameObject.FindGameObjectWithTag("searchlist").GetComponent<Image>();
        searchfield = GameObject.FindGameObjectWithTag("textlist").GetComponent<InputField>();
        onlinedata = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyMatchMaker>();
	}

    public void refreshUp()
    {
        refresh.color=Color.white;
     
        onlinedata.getMatchesOnServer();
    }

    public void refreshDown()
    {
        refresh.color = Color.grey;
    }

    public void searchUp()
    {
        search.color = Color.white;

        // The query is read when the button is released, so whatever is typed at that moment is
        // sent.
        onlinedata.FindInternetMatch(searchfield.text);

      
    }

    public void searchDown()
    {
        search.color = Color.grey;
    }
}
