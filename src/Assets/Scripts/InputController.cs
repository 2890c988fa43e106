using UnityEngine;

/// <summary>
/// Handles user input and provides polling functions. This is a separate class to help handle
/// mixing keyboard and joystick inputs together. 
/// </summary>
public class InputController : MonoBehaviour
{
    //Current button states
    private bool button1Pressed, button1Held, button1Released;
    private bool button2Pressed, button2Held, button2Released;

    //Inputs are polled every frame, and polled again whenever one of the
    //accessors below is called, so the returned state is always current.
    public void Update()
    {
        // Only the "a" and "s" keys are read here.
        button1Pressed = Input.GetKeyDown("a");
        button1Held = Input.GetKey("a");
        button1Released = Input.GetKeyUp("a");

        button2Pressed = Input.GetKeyDown("s");
        button2Held = Input.GetKey("s");
        button2Released = Input.GetKeyUp("s");
    }

    //accessors

    public bool getButton1Pressed()
    {
        // Re-polling makes the getters usable before this component's own Update has run this
        // frame. Within one frame, Unity's key state stays the same, so repeat calls agree.
        Update();
        return button1Pressed;
    }

    public bool getButton1Held()
    {
        Update();
        return button1Held;
    }

    public bool getButton1Released()
    {
        Update();
        return button1Released;
    }
    public bool getButton2Pressed()
    {
        Update();
        return button2Pressed;
    }

    public bool getButton2Held()
    {
        Update();
        return button2Held;
    }

    public bool getButton2Released()
    {
        Update();
        return button2Released;
    }

    public bool getAnyKeyPressed() {
        Update();
        // The getters poll again themselves, so the extra Update only repeats the same frame's
        // values.
        return getButton1Pressed() || getButton2Pressed();
    }
}
