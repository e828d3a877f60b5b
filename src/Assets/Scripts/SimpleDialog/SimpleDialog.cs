/*
 * Shows one "received item" popup at a time: an icon and an "X" count, picked by item type, under
 * OtherTransform. While a popup is visible, further items are queued. Update counts the popup down
 * for ShowTimeLeft seconds of RealTime, then parks the object at x=100000 instead of deactivating
 * it. Update therefore keeps running and starts the next queued item on a later frame, first in,
 * first out. The object is deactivated only in Awake, and Show reactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleDialog : MonoBehaviour {

    private static SimpleDialog m_pIns;
    public UI2DSprite bg;
    public Transform OtherTransform;

    private bool isShowing;
    /// <summary>
    /// Display length of each popup, copied into ShowTimeLeftTemp by Show.
    /// </summary>
    private float ShowTimeLeft = 1f;
    private float ShowTimeLeftTemp;
    /// <summary>
    /// Holds items that arrive while a popup is visible. It is only added to in ShowItem and
    /// drained one entry per hidden frame in Update.
    /// </summary>
    public List<SlotData> showQueue;
    public static SimpleDialog Instance
    {
        get { return m_pIns; }
    }

    void Awake() {
        m_pIns = this;
        transform.localPosition = Vector3.zero;
        transform.localPosition = new Vector3(100000, 0, 0);
        isShowing = false;
        ShowTimeLeftTemp = 0;
        showQueue = new List<SlotData>();
        // Makes the scale tween end at the authored scale, so every replay grows to the size set
        // in the scene.
        GetComponent<TweenScale>().to = transform.localScale;
        gameObject.SetActive(false);
    }

    void Update() {
        if (isShowing) {
            ShowTimeLeftTemp -= RealTime.deltaTime;
            // Hiding moves the object off-screen rather than disabling it, so the queue check in
            // the else branch runs on the next frame.
            if (ShowTimeLeftTemp < 0) {
                this.transform.localPosition = new Vector3(100000, 0, 0);
                isShowing = false;
            }
        } else {
            if (showQueue.Count != 0) {
                SlotData data = showQueue[0];
                showQueue.Remove(data);
                // The type was stored as an int in SlotData and is cast back here.
                ShowItem((Item_Type)data.Type, data.ExtraData, data.Amount);
            }
        }
    }

    private Transform Show(string msg,string other,float alpha = 1.0f){
        gameObject.SetActive(true);
		// Resetting and re-enabling the tween replays the pop-in animation for every item,
		// including queued ones.
		GetComponent <UITweener> ().ResetToBeginning ();
        GetComponent<UITweener>().enabled = true;
        isShowing = true;
        ShowTimeLeftTemp = ShowTimeLeft;
        transform.localPosition = Vector3.zero;
        bg.color = new Color(1f, 1f, 1f, alpha);
        // The child of OtherTransform returned for this name is the one whose label and icon the
        // ShowX methods fill.
        Transform otherT = OtherTransform.SetChildActive(other);
        return otherT;
    }

	private void ShowGold(string msg,int size){
        Transform t = Show(msg,"Gold",1);
        // The count is prefixed with "X"; for example, 5 gold reads "X5".
        t.GetComponent<UILabel>().text = "X" + size;
	}

	private void ShowGem(string msg,int size){
		Transform t = Show(msg,"Gem",1);
        t.GetComponent<UILabel>().text = "X" + size;
	}

    private void ShowGrenade(string msg, int size) {
        Transform t = Show(msg, "Grenade",1);
        t.GetComponent<UILabel>().text = "X" + size;
	}

	private void ShowMedical(string msg,int size){
        Transform tr = Show(msg, "Medical",1);
        tr.GetComponent<UILabel>().text = "X" + size;
    }

    private void ShowCharacterFragment(string msg, int size, int FragmentID) {
        Transform tr = Show(msg, "CharacterFragment",1);
        tr.GetComponent<UILabel>().text = "X" + size;
        // Only the child named "Root" gets an icon. It is cleared first so icons from earlier
        // popups do not pile up.
        for (int i = 0; i < tr.childCount; i++) {
            Transform t = tr.GetChild(i);
            if (t.name.Equals("Root")) {
                t.DestroyAllChild();
                // The icon belongs to the hero the fragment comes from, not to the fragment ID
                // itself.
                int baseID = FragmentUtils.GetFragmentBaseID(FragmentID);
                Transform icontr = (Instantiate(DataManager.Heroes.GetObject(baseID).HeadPrefab) as GameObject).transform;
                t.AttachChild(icontr, true);
            }
        }
    }
    private void ShowWeaponFragment(string msg, int size, int FragmentID) {
        Transform tr = Show(msg, "WeaponFragment",1);
        tr.GetComponent<UILabel>().text = "X" + size;
        for (int i = 0; i < tr.childCount; i++) {
            Transform t = tr.GetChild(i);
            if (t.name.Equals("Root")) {
                t.DestroyAllChild();
                int baseID = FragmentUtils.GetFragmentBaseID(FragmentID);
                Transform icontr = (Instantiate(DataManager.Weapons.GetObject(baseID).IconPrefab) as GameObject).transform;
                t.AttachChild(icontr, true);
            } else if (t.name.Equals("Which")) {
                // "Which" turns on the sub-child named after the fragment's index, and
                // "BujianText" appends the same index to the fragment name text.
                t.SetChildActive(FragmentUtils.GetWhichFragment(FragmentID).ToString());
            } else if (t.name.Equals("BujianText")) {
                t.GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + FragmentUtils.GetWhichFragment(FragmentID);
            }
        }
    }
    private void ShowCharacter(string msg, int size, int heroID) {
        Transform tr = Show(msg, "Character",1);
        tr.GetComponent<UILabel>().text = "X" + size;
        for (int i = 0; i < tr.childCount; i++) {
            Transform t = tr.GetChild(i);
            if (t.name.Equals("Root")) {
                t.DestroyAllChild();
                Transform icontr = (Instantiate(DataManager.Heroes.GetObject(heroID).HeadPrefab) as GameObject).transform;
                t.AttachChild(icontr, true);
            }
        }
    }

    private void ShowWeapon(string msg, int size, int weaponID) {
        Transform tr = Show(msg, "Weapon",1);
        tr.GetComponent<UILabel>().text = "X" + size;
        for (int i = 0; i < tr.childCount; i++) {
            Transform t = tr.GetChild(i);
            if (t.name.Equals("Root")) {
                t.DestroyAllChild();
                Transform icontr = (Instantiate(DataManager.Weapons.GetObject(weaponID).IconPrefab) as GameObject).transform;
                t.AttachChild(icontr, true);
            }
        }
    }
    private void ShowTJL(string msg, int size) {
        // This popup has no count label; it only turns on the "TJL" child.
        Transform tr = Show(string.Empty, "TJL",1);
    }
    public void ShowTJLTips() {
        Show(string.Empty, "TJLOPEN",1);
    }
    public void ShowItem(Item_Type type, int ExtraData, int Num) {
        // While a popup is up, the request is packed into SlotData and shown later by Update.
        // Types not listed in the switch show nothing and leave isShowing false.
        if (isShowing) {
            SlotData sdata = new SlotData();
            sdata.Type = (int)type;
            sdata.ExtraData = ExtraData;
            sdata.Amount = Num;
            showQueue.Add(sdata);
            return;
        }
        switch (type) {
            case Item_Type.Gold:
                ShowGold(GlobalText.Congratulations_Success_Receive, Num);
                break;
            case Item_Type.Gem:
                ShowGem(GlobalText.Congratulations_Success_Receive, Num);
                break;

            case Item_Type.Medical:
                ShowMedical(GlobalText.Congratulations_Success_Receive, Num);
                break;
            case Item_Type.Grenade:
                ShowGrenade(GlobalText.Congratulations_Success_Receive, Num);
                break;
            case Item_Type.WeaponFragment:
                ShowWeaponFragment(GlobalText.Congratulations_Success_Receive, Num, ExtraData);
                break;
            case Item_Type.CharacterFragment:
                ShowCharacterFragment(GlobalText.Congratulations_Success_Receive, Num, ExtraData);
                break;
            case Item_Type.Character:
                ShowCharacter(GlobalText.Congratulations_Success_Receive, Num, ExtraData);
                break;
            case Item_Type.Weapon:
                ShowWeapon(GlobalText.Congratulations_Success_Receive, Num, ExtraData);
                break;
            case Item_Type.TJL:
                ShowTJL(GlobalText.Congratulations_Success_Receive, Num);
                break;
        }
    }
}
