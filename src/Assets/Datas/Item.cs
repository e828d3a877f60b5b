/*
 * Holds one prize entry (type, extra id, amount, weight, text) and builds its on-screen cell.
 * InitUI clones a template under a parent at a vertical offset and activates the child that
 * matches the prize type. It writes the amount and, for hero, weapon and fragment prizes, looks up
 * the data record and attaches its head or icon prefab. Slot stacks these cells into its reel, and
 * EndItem in the end-of-battle panel overrides InitUI.
 */
using System;
using UnityEngine;

[Serializable]
public class Item
{
    /// <summary>
    /// Copies a data row into a prize; Type is cast from the row's value, and Text is left unset.
    /// </summary>
    public Item(SlotData s)
    {
        Type = (Item_Type)s.Type;
        ExtraData = s.ExtraData;
        Num = s.Amount;
        Probability = s.Probability;
    }
    public Item(Item_Type type, int extraData, int num, float probability, string text)
	{
        Type = type;
        ExtraData = extraData;
        Num = num;
        Probability = probability;
        Text = text;
	}
    public Item_Type Type;
    /// <summary>
    /// A hero or weapon id for Character and Weapon prizes, and a fragment code for fragment prizes
    /// that FragmentUtils splits into a base id and a piece number.
    /// </summary>
    public int ExtraData;
    public int Num;
    /// <summary>
    /// A raw weight from data until Slot.InitUI rescales the entries of one reel so they sum to 1.
    /// </summary>
    public float Probability;
    public string Text;

    public virtual void InitUI(Transform item_Transform, Transform parent, int pos)
    {
        // The clone sits at y = pos in the parent's local space with unit scale; callers step pos
        // by the item spacing to stack cells.
        Transform gridTemp = UnityEngine.Object.Instantiate(item_Transform) as Transform;
        gridTemp.parent = parent;
        gridTemp.localPosition = new Vector3(0, pos, 0);
        gridTemp.localScale = Vector3.one;
        UILabel label = null;
        string rootName = string.Empty;
        // Each type maps to a child of the template with that name; an unknown type logs a warning
        // and falls back to the gold cell, so a cell is still shown.
        switch (Type)
        {
            case Item_Type.Gold:
                rootName = "SlotGold";
                break;
            case Item_Type.Gem:
                rootName = "SlotGem";
                break;
            case Item_Type.CharacterFragment:
                rootName = "SlotCharacterFragment";
                break;
            case Item_Type.WeaponFragment:
                rootName = "SlotWeaponFragment";
                break;
            case Item_Type.Medical:
                rootName = "SlotMedical";
                break;
            case Item_Type.Grenade:
                rootName = "SlotGrenade";
                break;
            case Item_Type.Character:
                rootName = "SlotCharacter";
                break;
            case Item_Type.Weapon:
                rootName = "SlotWeapon";
                break;
            default:
                Debug.LogWarning("UnKnown Slot Type:" + Type);
                rootName = "SlotGold";
                break;
        }
        // SetChildActive returns the activated child, which is both the amount label and the
        // anchor for the prefab lookups below.
        Transform root = gridTemp.SetChildActive(rootName);
        label = root.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = "x" + Num;
        }


        switch (Type)
        {
            case Item_Type.CharacterFragment:
                int baseIDTemp = FragmentUtils.GetFragmentBaseID(ExtraData);
                HeroData heroTemp;
                heroTemp = DataManager.Heroes.GetObject(baseIDTemp);
                GameObject rolePrefab = UnityEngine.Object.Instantiate(heroTemp.HeadPrefab) as GameObject;
                root.FindChild("Root").AttachChild(rolePrefab.transform);
                rolePrefab.transform.localScale = Vector3.one;
                // Raising every sprite's depth by 4 makes the attached head draw over the
                // template's own widgets of lower depth.
                foreach (UI2DSprite sprite in rolePrefab.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth = sprite.depth + 4;
                }
                break;
            case Item_Type.WeaponFragment:
                int baseIDTemp2 = FragmentUtils.GetFragmentBaseID(ExtraData);
                WeaponData weaponDataTemp;
                weaponDataTemp = DataManager.Weapons.GetObject(baseIDTemp2);
                GameObject weaponPrefab = UnityEngine.Object.Instantiate(weaponDataTemp.IconPrefab) as GameObject;
                root.FindChild("Root").AttachChild(weaponPrefab.transform);
                foreach (UI2DSprite sprite in weaponPrefab.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth = sprite.depth + 4;
                }
                // Which holds one sub-object per fragment piece, named by number; only the one
                // matching this fragment's piece number is activated.
                Transform whichObj = root.FindChild("Which");
                whichObj.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
                break;
            case Item_Type.Character:
                HeroData herdDatatemp;
                herdDatatemp = DataManager.Heroes.GetObject(ExtraData);
                GameObject rolePrefab2 = UnityEngine.Object.Instantiate(herdDatatemp.HeadPrefab) as GameObject;
                root.FindChild("Root").AttachChild(rolePrefab2.transform);
                rolePrefab2.transform.localScale = Vector3.one;
                foreach (UI2DSprite sprite in rolePrefab2.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth = sprite.depth + 4;
                }
                break;
            case Item_Type.Weapon:
                WeaponData weaponDataTemp2 = DataManager.Weapons.GetObject(ExtraData);
                GameObject weaponPrefab2 = UnityEngine.Object.Instantiate(weaponDataTemp2.IconPrefab) as GameObject;
                root.FindChild("Root").AttachChild(weaponPrefab2.transform);
                foreach (UI2DSprite sprite in weaponPrefab2.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth = sprite.depth + 4;
                }
                break;
        }
    }


}
