/*
 * Fades a sprite out by lowering its alpha by 0.1 each frame and destroys the object once it is
 * nearly transparent; setColor works even before Start has run and restores full alpha.
 */
using UnityEngine;

public class FadesOut : MonoBehaviour {

    private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        Color color = spriteRenderer.color;
        spriteRenderer.color = new Color(color.r, color.g, color.b, color.a-0.1f);
        // Tests the alpha read before this frame's subtraction, so starting from 1.0 the object
        // lasts about ten frames.
        if (color.a <= 0.11f)
        {
            Destroy(gameObject);
        }
    }

    public void setColor(Color color)
    {
        if (spriteRenderer == null)
        {
            Start();
        }
        spriteRenderer.color = new Color(color.r, color.g, color.b);
    }
}
