/*
 * Networked behaviour whose Start and Update are empty, so it adds no logic.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MultiplayerBasicSetup : NetworkBehaviour {

    void Start () {
    
    }

    void Update () {
    
    }

}
