/*
 * Forces the button on this object non-interactable every frame, overriding other changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuousInteractableChangeForComputerGame: MonoBehaviour
{
	Button btn;

	void Start() {
		
		btn = gameObject.GetComponent<Button> ();

	}

	void Update() {
		btn.interactable = false;
	}
}
