/*
 * In-game pause menu for the local car. When shown, it enables at most one leave button, checking
 * in order for an infected game, a drag race and an online race, and resizes the panel to fit.
 * Each up handler sets its button colour, calls the matching component on the car and hides the
 * menu. Each down handler only greys its button.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameMenu : MonoBehaviour
{
    public Image resume, exitToMenu, leaveInfected, leaveDragRace,panel,leaverace;
    public Canvas menu;

    GameObject localCar;
    // Use this for initialization
    void Awake ()
    {
        menu.enabled = false;
	}

    void Start()
    {
        getLocalCar();
    }
    void LateUpdate()
    {
        getLocalCar();
    }

    public void showGameMenu()
    {
        menu.enabled = true;
        if(localCar.GetComponent<InfectedPlayer>().getIsInGame())
        {
            leaveDragRace.enabled = false;
            leaveInfected.enabled = true;
            leaverace.enabled = false;
            // The taller height makes room for one leave button. The last branch uses the shorter
            // 136.4 height because it shows none.
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(223.42f, 182.9f);
        }
        else if(localCar.GetComponent<CarCollidersCheck>().InDragRace)
        {
            leaveInfected.enabled = false;
            leaveDragRace.enabled = true;
            leaverace.enabled = false;
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(223.42f, 182.9f);
        }
        else if (localCar.GetComponent<CarInRaceOnline>().isInRace)
        {
            leaveInfected.enabled = false;
            leaveDragRace.enabled = false;
            leaverace.enabled = true;
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(223.42f, 182.9f);
        }
        else
        {
            leaveDragRace.enabled = false;
            leaveInfected.enabled = false;
            leaverace.enabled = false;
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(223.42f, 136.4f);
        }
    }

    public void hideGameMenu()
    {
        menu.enabled = false;
    }

    private void getLocalCar()
    {
        if (localCar == null)
        {
            // LateUpdate repeats this lookup until FindLocalCar has a car.
            localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
        }
    }
    public void upResume()
    {
        resume.color = Color.white;
        hideGameMenu();
    }

    public void downResume()
    {
        resume.color = Color.grey;
    }

    public void upExitToMenu()
    {
        // Fuel and money are saved before DisconnectPlayer runs.
        localCar.GetComponent<FuelSystem>().saveToDatabaseFuelMoney();
        exitToMenu.color = Color.white;
        hideGameMenu();
        localCar.GetComponent<PlayerInfoOnline>().DisconnectPlayer();
    }

    public void downExitToMenu()
    {
        exitToMenu.color = Color.grey;
    }
    public void upLeaveInfected()
    {
        leaveInfected.color = Color.red;
        localCar.GetComponent<InfectedPlayer>().leaveThisGame();
        hideGameMenu();
    }

    public void downLeaveInfected()
    {
        leaveInfected.color = Color.grey;
    }
    public void upLeaveDragRace()
    {
        leaveDragRace.color = Color.red;
        localCar.GetComponent<CarCollidersCheck>().LeaveThisRace();
        hideGameMenu();
    }

    public void downLeaveDragRace()
    {
        leaveDragRace.color = Color.grey;
    }

    public void upLeaveRace()
    {
        leaverace.color = Color.red;
        localCar.GetComponent<CarInRaceOnline>().sendRequestToLeaveTheRace();
        hideGameMenu();
    }

    public void downLeaveRace()
    {
        leaverace.color = Color.grey;
    }
}
