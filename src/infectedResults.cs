/*
 * Results screen for infected mode: Awake hides the player texts, the game-over text and the
 * canvas. Pressing OK greys its button, and releasing it hides everything again and calls
 * AdManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfectedResults : MonoBehaviour {

	public Text[] player = new Text[6];
	public Text gameover;
	public Image okButton;
	public Canvas infectedResult;
	private AdManager ads;


	void Awake(){
		for(int i = 0; i < player.Length; i++){
			player[i].enabled = false;
		}
		gameover.enabled = false;
		infectedResult.enabled = false;
		ads = GameObject.FindGameObjectWithTag ("database").GetComponent<AdManager>();
	}

	public void upOKbutton(){
		okButton.color = Color.white;
		for(int i = 0; i < player.Length; i++){
			player[i].enabled = false;
		}
		gameover.enabled = false;
		infectedResult.enabled = false;

		// Called after the panel is hidden; AdManager is found by the "database" tag in Awake.
		ads.ShowTimeLeftToShowAD();
	}

	public void downOKbutton(){
		okButton.color = Color.grey;
	}
}
