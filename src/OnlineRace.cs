/*
 * Deactivates its own object during Awake when the database reports the user is offline, so
 * online-only race content stays hidden.
 */
using UnityEngine;

public class OnlineRace : MonoBehaviour
{
    private Database controlData;

    void Awake()
    {
        controlData = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        if (!controlData.getIsOnline())
        {
            gameObject.SetActive(false);
        }
    }

}
