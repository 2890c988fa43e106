/*
 * Fades this sprite out over frames 20 to 99, then loads levelToLoad once more than 150 Update
 * frames have passed.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class FadesOutOnLoad : MonoBehaviour {

	int counter = 0;
	SpriteRenderer spriteRenderer;
	public string levelToLoad;

	public void Start(){
		spriteRenderer = GetComponent<SpriteRenderer> ();

	}

	public void Update() {
			counter++;
			if (counter < 20) {
			} else if (counter < 100) {
				// Counter 20 gives alpha 1 and counter 60 gives 0.5; from 100 to 150 no branch
				// runs, so alpha stays near zero.
				float alpha = 1 - (((float)counter - 20) / 80);
				this.spriteRenderer.color = new Color (1f, 1f, 1f, alpha);
			} else if (counter > 150) { 
				Application.LoadLevel(levelToLoad);
			}
	}
}
