/*
 * Back button for the game-mode menu: pressing greys it, and releasing restores white and switches
 * back to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeCanvas : MonoBehaviour
{
    //buttons
    public Canvas mainMenu, gameModeMenu;
    public Image backButton;


    public void upBackButton()
    {
        backButton.color = Color.white;
        gameModeMenu.enabled = false;
        mainMenu.enabled = true;
    }

    public void downBackButton()
    {
        backButton.color = Color.grey;
    }
}
