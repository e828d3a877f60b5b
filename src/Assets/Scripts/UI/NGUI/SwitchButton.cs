/*
 * A button that toggles the weapon bar and pauses the game with it: opening saves Time.timeScale
 * and sets it to 0, and closing restores it. Every frame it also checks the hero's current weapon
 * index and, when that changes, rebuilds the icon under weaponTransform and updates the level
 * display.
 */
using UnityEngine;




public class SwitchButton : MonoBehaviour

{

    public GameObject weaponBarObject;



    public Transform weaponTransform;

    public WeaponLevel _WeaponLevel;



    private float timeScale;



    private int WeaponIndex;



    private bool showing;



    void Start()

    {

        weaponBarObject.SetActive(false);

        // -1 makes the first Update build the icon, unless the hero's index is also -1.
        WeaponIndex = -1;

        showing = false;

    }



    void Update()

    {

        RefreshWeaponBar();

    }



    public void OnClick()

    {

        // Clicks are ignored once the battle is complete.
        if (BattleScene.Instance.isComplete)

        {

            return;

        }

        if (showing)

        {

            // If the saved scale was 0 because the bar was opened while already paused, closing
            // resumes at 1 instead of staying paused.
            if (timeScale == 0f)

            {

                timeScale = 1f;

            }

            Time.timeScale = timeScale;

            weaponBarObject.SetActive(false);

            showing = false;

        }

        else

        {

            timeScale = Time.timeScale;

            Time.timeScale = 0f;

            weaponBarObject.SetActive(true);

            showing = true;

        }

    }



    private void RefreshWeaponBar()

    {

        // Skipped while the index is unchanged, so the icon is rebuilt only when the weapon
        // changes.
        if (BattleScene.Instance.hero.weaponIndex == WeaponIndex)

        {

            return;

        }

        int weaponIndex = BattleScene.Instance.hero.weaponIndex;

        WeaponData data = BattleScene.Instance.hero.GetWeaponData(weaponIndex);

        GameObject go = Instantiate(data.IconPrefab) as GameObject;

        weaponTransform.DestroyAllChild();

        weaponTransform.AttachChild(go.transform);

        foreach (UI2DSprite sprite in go.GetComponentsInChildren<UI2DSprite>()) {

            // All sprite depths in the icon move up by 3, so their order among themselves stays
            // the same.
            sprite.depth += 3;

        }

        WeaponIndex = BattleScene.Instance.hero.weaponIndex;

        _WeaponLevel.UpdateLevel(data.Id, 5);
    }
}
