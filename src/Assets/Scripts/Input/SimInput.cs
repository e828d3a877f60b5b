/*
 * Puts settable axis and button values in front of Unity's Input, so code can feed inputs that
 * read like real ones.
 */
using UnityEngine;




using System.Collections.Generic;


public class SimInput {

    static Dictionary<string, float> axes = new Dictionary<string, float>();

    static Dictionary<string, bool> buttons = new Dictionary<string, bool>();



    /// <summary>
    /// A stored axis value wins only when it is non-zero. Storing 0 falls through to Input.GetAxis,
    /// so SetAxis(name, 0) brings back real input.
    /// </summary>
    public static float GetAxis(string name) {

        if (axes.ContainsKey(name)) {

            float result = axes[name];

            if (result != 0f) {

                return result;

            }

        }

        return Input.GetAxis(name);

    }



    public static void SetAxis(string name, float value) {

        axes[name] = value;

    }



    /// <summary>
    /// Unlike axes, once any button value is stored, even false, it overrides Input.GetButton for
    /// that name.
    /// </summary>
    public static bool GetButton(string name) {

        if (buttons.ContainsKey(name)) {

            return buttons[name];

        }

        return Input.GetButton(name);

    }



    public static void SetButton(string name, bool down) {

        buttons[name] = down;

    }

}
