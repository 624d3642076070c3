using UnityEngine;

/// <summary>
/// Holds the networked car owned by this client so other scripts can read localPlayer.
/// </summary>
public class FindLocalCar : MonoBehaviour
{

    private Database data;
    private GameObject[] gameobj;
    public GameObject localPlayer;
    public bool isPlayerFound;
    public void Start()
    {
        data = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        findLocalPlayer();
    }


    private void LateUpdate()
    {
        // Keeps searching until the local car has spawned, since it may appear after this object
        // starts, and again when a replaced car is no longer the local player.
        if (localPlayer == null || !isPlayerFound || !localPlayer.GetComponent<PlayerInfoOnline>().isLocalPlayer)
        {
            findLocalPlayer();
        }

    }

    private void findLocalPlayer()
    {
        gameobj = GameObject.FindGameObjectsWithTag("car");
        for (int i = 0; i < gameobj.Length; i++)
        {

            // Every object tagged car must carry PlayerInfoOnline, or this lookup throws.
            if (gameobj[i].GetComponent<PlayerInfoOnline>().isLocalPlayer)
            {
                localPlayer = gameobj[i];
                isPlayerFound = true;
            }
        }
    }


}
