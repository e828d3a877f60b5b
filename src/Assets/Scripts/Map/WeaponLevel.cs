/*
 * Shows a weapon's upgrade level decoded from its ID, or a max marker once that level reaches max.
 */
using UnityEngine;

public class WeaponLevel : MonoBehaviour
{
    public GameObject maxFlag;
    public UILabel level;

    void Start()
    {
    }

    /// <summary>
    /// Updates the level.
    /// </summary>
    /// <param name="weaponID">Virtual weapon ID.</param>
    /// <param name="max">Max.</param>
    public void UpdateLevel(int weaponID, int max)
    {
        gameObject.SetActive(true);
        int _level = Util.GetWeaponHeroLevelID(weaponID);

        // ID 1203 with max 5 shows "4"; with max 4 the max flag replaces the number.
        if (_level < max)
        {
            level.gameObject.SetActive(true);
            maxFlag.SetActive(false);
            level.text = _level.ToString();
        }
        else
        {
            level.gameObject.SetActive(false);
            maxFlag.SetActive(true);
        }
    }
}
