/*
 * Network discovery component that persists across scenes; letThemFind restarts broadcasting with
 * sendName as the payload so that local clients can find the host.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LocalServers : NetworkDiscovery
{
    public bool isLocal;
    public string sendName = string.Empty;
    private void Awake()
    {
        GameObject[] broadcasters = GameObject.FindGameObjectsWithTag("livebroadcaster");
        if (broadcasters.Length > 1)
        {
            Destroy(broadcasters[1]);
        }
        DontDestroyOnLoad(this);
    }
    public void letThemFind()
    {
        StopBroadcast();
        broadcastData = sendName;
        Initialize();
        StartAsServer();
    }
}
