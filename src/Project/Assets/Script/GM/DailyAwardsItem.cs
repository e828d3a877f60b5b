/*
 * Builds the visual for one reward entry. InitUI places a prefab instance under the parent at a
 * vertical offset and names it after the item text. It then activates the child that matches the
 * item type and writes the amount. For hero, weapon and fragment types it also puts the matching
 * icon prefab under that child's Root and clears the amount label. Both constructors pass straight
 * to the Item base, which supplies Type, ExtraData, Num and Text.
 */
using UnityEngine;
using System;

[Serializable]
public class DailyAwardsItem : Item
{

    public DailyAwardsItem(SlotData s)
        : base(s)
    {
    }

    public DailyAwardsItem(Item_Type type, int extraData, int num, float probability, string text)
        : base(type, extraData, num, probability, text)
    {
    }


    public override void InitUI(Transform item_Transform, Transform parent, int pos)
    {
        #region Init Transform
        parent.AttachChild(item_Transform);
        // pos is the local y offset; rotation and scale are reset so the parent's layout decides
        // placement.
        item_Transform.localPosition = new Vector3(0, pos, 0);
        item_Transform.localScale = Vector3.one;
        item_Transform.localRotation = Quaternion.identity;
        item_Transform.name = Text;
        #endregion
        #region Init Icon


        UILabel numberLabel = null;
        string itemName = string.Empty;
        // Each type maps to a child with a fixed name; an unknown type logs a warning and falls
        // back to the gold child, so a label always exists.
        switch (Type)
        {
            case Item_Type.Gold:
                itemName = "SlotGold";
                break;
            case Item_Type.Gem:
                itemName = "SlotGem";
                break;
            case Item_Type.CharacterFragment:
                itemName = "SlotCharacterFragment";
                break;
            case Item_Type.WeaponFragment:
                itemName = "SlotWeaponFragment";
                break;
            case Item_Type.Medical:
                itemName = "SlotMedical";
                break;
            case Item_Type.Grenade:
                itemName = "SlotGrenade";
                break;
            case Item_Type.Character:
                itemName = "SlotCharacter";
                break;
            case Item_Type.Weapon:
                itemName = "SlotWeapon";
                break;
            default:
                Debug.LogWarning("UnKnown Slot Type:" + Type);
                itemName = "SlotGold";
                break;
        }
        // SetChildActive returns the activated child, whose UILabel first shows Num; the icon
        // cases below blank it again.
        Transform SlotItemTransform = item_Transform.SetChildActive(itemName);
        numberLabel = SlotItemTransform.GetComponent<UILabel>();
        numberLabel.text = Num.ToString();

        switch (Type)
        {
            case Item_Type.CharacterFragment:
                // Fragment ExtraData encodes more than the hero id, so it is reduced to the base
                // id before the lookup. Depth +4 draws the head above the slot sprites.
                int heroId = FragmentUtils.GetFragmentBaseID(ExtraData);
                HeroData heroData = DataManager.Heroes.GetObject(heroId);
                GameObject LootHero = GameObject.Instantiate(heroData.HeadPrefab) as GameObject;
                SlotItemTransform.FindChild("Root").AttachChild(LootHero.transform);
                LootHero.transform.localScale = Vector3.one;
                foreach (UI2DSprite sprite in LootHero.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                numberLabel.text = string.Empty;
                break;
            case Item_Type.WeaponFragment:

                int weaponId = FragmentUtils.GetFragmentBaseID(ExtraData);
                WeaponData weaponData = DataManager.Weapons.GetObject(weaponId);
                GameObject LootWeapon = GameObject.Instantiate(weaponData.IconPrefab) as GameObject;
                SlotItemTransform.FindChild("Root").AttachChild(LootWeapon.transform);
                foreach (UI2DSprite sprite in LootWeapon.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                // Activates the sub-object of Which that is named after the fragment index number.
                Transform WhichTransform = SlotItemTransform.FindChild("Which");
                WhichTransform.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
                numberLabel.text = string.Empty;
                break;
            case Item_Type.Character:
                // For whole heroes and weapons, ExtraData is the id itself. Hero heads are reset
                // to unit scale, while weapon icons keep their prefab scale.
                HeroData heroData1 = DataManager.Heroes.GetObject(ExtraData);
                GameObject LootHero1 = GameObject.Instantiate(heroData1.HeadPrefab) as GameObject;
                SlotItemTransform.FindChild("Root").AttachChild(LootHero1.transform);
                LootHero1.transform.localScale = Vector3.one;
                foreach (UI2DSprite sprite in LootHero1.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                numberLabel.text = string.Empty;
                break;
            case Item_Type.Weapon:

                WeaponData weaponData1 = DataManager.Weapons.GetObject(ExtraData);
                GameObject LootWeapon1 = GameObject.Instantiate(weaponData1.IconPrefab) as GameObject;
                SlotItemTransform.FindChild("Root").AttachChild(LootWeapon1.transform);
                foreach (UI2DSprite sprite in LootWeapon1.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                numberLabel.text = string.Empty;
                break;
        }
        #endregion
    }
}
