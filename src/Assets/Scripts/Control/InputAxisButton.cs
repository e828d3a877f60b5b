/*
 * Bridges a UI button to SimInput: press and release, from OnPress or a tracked touch, write the
 * axis value or button state that game code such as Hero reads each frame.
 */
using UnityEngine;

public class InputAxisButton : MonoBehaviour
{
    public string axisName;
    /// <summary>
    /// Written to the axis on press and cleared to 0 on release.
    /// </summary>
    public float value = 1;
    public bool buttonMode;

    private bool _isButtonDown;
    private Touch? touch;
    public void SetTouch(Touch touch)
    {
        this.touch = touch;
    }

    void Update()
    {
        // In button mode the button is forced off on every frame it isn't held.
        if (buttonMode && !_isButtonDown)
        {
            Release();
        }
        if (touch != null)
        {

            
            // A stored touch that has ended releases the button.
            if (touch.Value.phase == TouchPhase.Ended)
            {
                touch = null;
                Release();
            }
        }
    }

    public virtual void Press()
    {
        _isButtonDown = true;
        if (buttonMode)
        {
            SimInput.SetButton(axisName, true);
        }
        else
        {
            SimInput.SetAxis(axisName, value);
        }

    }

    public virtual void Release()
    {
        _isButtonDown = false;
        if (buttonMode)
        {
            SimInput.SetButton(axisName, false);
        }
        else
        {
            SimInput.SetAxis(axisName, 0);
        }

    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            Press();
        }
        else
        {
            Release();
        }
    }
}
