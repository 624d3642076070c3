/*
 * Makes a name plate face the local player's car each LateUpdate. On first lookup it hides the
 * local car's own PlayerName object and sets this plate's text size to 1.8.
 */
using UnityEngine;
using UnityEngine.Networking;
public class PlayersName : MonoBehaviour {
    private GameObject localPlayer;
    private TextMesh name;
    public float size = 1.6f;
    void Start () {
        getLocalPlayer();
	}
	

	void LateUpdate () {
        getLocalPlayer();
        transform.LookAt(localPlayer.transform);

    }
    void getLocalPlayer() {

        if (localPlayer == null)
        {
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            localPlayer.transform.Find("CenterOffMass/CameraFollow/PlayerName").gameObject.SetActive(false);
            // Requires a child named Name with a TextMesh.
            name = transform.Find("Name").GetComponent<TextMesh>();
            name.characterSize = 1.8f;
        }
    }
}
