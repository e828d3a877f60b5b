/*
 * Makes the MainButtons under one parent act as a radio group. Turning one on turns the others off
 * and swaps the alpha of the active and inactive widgets. A static event reports Group and
 * ButtonID on each click, and at start for the button that starts active.
 */
using UnityEngine;

public class MainButton : MonoBehaviour
{
    public int ButtonID;
    public delegate void EventGroupButton(int Group, int ID);

    public static event EventGroupButton OnGroupButtonClick;

    public int Group;
    public UIWidget activeSprite;

    public UIWidget UNactiveSprite;

    public bool startsActive;

    private bool mIsActive;

    private void Start()
    {
        // Set acts only on a change, so the flag starts opposite to startsActive so that the first
        // Set applies the sprites.
        mIsActive = !startsActive;
        Set(startsActive);
        if (this.mIsActive)
        {
            OnGroupButtonClick(Group, ButtonID);
        }
    }

    public void OnClick()
    {
        Set(true);
        OnGroupButtonClick(Group, ButtonID);
    }

    private void Set(bool state)
    {
        if (mIsActive != state)
        {
            if (state)
            {
                // Every MainButton under the same parent is turned off, whatever its Group value.
                foreach (var comp in transform.parent.GetComponentsInChildren<MainButton>())
                {
                    if (comp != this) comp.Set(false);
                }
            }

            mIsActive = state;

            if (activeSprite != null)
            {
                activeSprite.alpha = mIsActive ? 1 : 0;
            }

            if (UNactiveSprite != null)
            {
                UNactiveSprite.alpha = mIsActive ? 0 : 1;
            }
        }
    }
}
