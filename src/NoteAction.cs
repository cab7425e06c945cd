/*
 * Logs each pointer click on this object, then runs the base EventTrigger handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NoteAction : EventTrigger
{
	public override void OnPointerClick( PointerEventData eventData )
	{
		Debug.Log("I've been clicked!");
	  base.OnPointerClick( eventData );
	}

}
