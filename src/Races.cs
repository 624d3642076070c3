/*
 * Deactivates this race root in Awake when Database reports online play, so the offline races are
 * absent online.
 */
using UnityEngine;
using UnityEngine.UI;

public class Races : MonoBehaviour {

    Database controlData;

    void Awake()
    {
        controlData = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
    if(controlData.getIsOnline())
        {
            this.gameObject.SetActive(false);

        }
    }
}
