using UnityEngine;

/// <summary>
/// The kinds of input that the game's prompts tell apart.
/// </summary>
public enum InputState
{
    KeyboardMouse,
    Controller
}

/// <summary>
/// Tells which kind of input the player has: a connected joystick makes it the controller.
/// </summary>
public class InputControl
{
    #region Singleton

    private static InputControl instance = null;
    public static InputControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InputControl();
            }
            return instance;
        }
    }

    #endregion

    public InputState GetInputState()
    {
        foreach (string joystick in Input.GetJoystickNames())
        {
            // A joystick that was unplugged stays in the list with an empty name.
            if (!string.IsNullOrEmpty(joystick))
            {
                return InputState.Controller;
            }
        }
        return InputState.KeyboardMouse;
    }
}
