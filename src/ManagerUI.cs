/*
 * A small UI relay that sends time ticks to a chosen object as a "Tick" message and sets a bar
 * label; each does nothing while its target is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerUI : MonoBehaviour {
	public Text barText;
	[SerializeField]
	private GameObject sendMessagesTo; 
	//Vähä epäintuitiiviselt nimetyt, äärimmäinen simppeli UImanageri. Ja yleinen
	internal void TimeTickMessage(int timeTickSignature) {
		if (sendMessagesTo != null) {
			sendMessagesTo.SendMessage ("Tick", timeTickSignature);
		}
	}

	internal void SetBarText(string text){
		if (barText != null) {
			barText.text = text;
		}
	}
}
