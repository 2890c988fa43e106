/*
 * Loads levelToLoad as soon as the GameController's InputController reports any key pressed,
 * checked every frame.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class SwitchesSceneOnButtonPress : MonoBehaviour {
	InputController inputController;

	public string levelToLoad;

	public void Start(){
		inputController = GameObject.Find ("GameController").GetComponent<InputController>();
	}

	void Update() {
		if (inputController.getAnyKeyPressed()) {
			Application.LoadLevel(levelToLoad);
		}
	}
}
