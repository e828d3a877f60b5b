/*
 * Runs tutorials in zones. A zone is a run of GuideData rows with consecutive ids sharing one
 * ZoneId. StartGuideZoneByID begins at the zone's first row, and ShowNextGuide walks the ids until
 * the ZoneId changes, then marks the zone finished and saves. A step ends through ShowGuideOver,
 * which is reached from a click on a copied button, a screen tap in OnClick, or a simulated input
 * seen in Update; Update also starts some battle zones from game state. currGuide is null whenever
 * no step is running.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The button names arrive as one comma-separated string. An empty or null string leaves CopyButton
/// null rather than an empty array.
/// </summary>
public class GuideItem
{
    public GuideItem(string _sayText, string _copyButton)
    {
        this.SayText = _sayText;
        if (!string.IsNullOrEmpty(_copyButton))
        {
            this.CopyButton = _copyButton.Split(',');
        }
        else
        {
            this.CopyButton = null;
        }
    }

    public string SayText { get; set; }

    public string[] CopyButton { get; set; }
}

public class GuideUIControler : MonoBehaviour
{
    public static GuideUIControler m_pIns;

    public Transform CopyButton;
    public Transform Arrow;
    public GameObject Mask;

    public GameObject GirlSay;

    public GuideData currGuide;

    UILabel girlText;
    UILabel girlName;
    /// <summary>
    /// Original buttons whose copies are shown for the current step. They are hidden while the
    /// copies are up and shown again in ShowGuideOver.
    /// </summary>
    private List<Transform> srcButton = new List<Transform>();

    /// <summary>
    /// Zone of the last started guide. It keeps this value after the zone finishes, which Update
    /// relies on for zones 5, 6 and 7.
    /// </summary>
    public int ZoneID;

    public int GuideWhich;

    /// <summary>
    /// Limits the one-time actions of steps 15 and 26 to once per step; ShowNextGuide clears it.
    /// </summary>
    private bool SpecialFlag = false;

    private float beforeTime;

    void Awake()
    {
        m_pIns = this;
    }

    public bool StartGuideZoneByID(int ZoneID)
    {
        // Refuses while a step is running, when the zone is already finished, or when guiding is
        // off. This lets Update call it every frame without effect.
        if (currGuide != null || GameRunningData.Instance.FinishedGuideZoneID.Contains(ZoneID) || !GameRunningData.Instance.isGuide)
        {
            return false;
        }

        List<GuideData> guides = DataManager.GuideDatas.Objects.FindAll(o => o.ZoneId == ZoneID);
        if (guides == null || guides.Count == 0)
        {
            return false;
        }

        this.gameObject.SetActive(true);

        Mask.SetActive(true);
        this.ZoneID = ZoneID;
        // Set one below the first id, because ShowNextGuide increments before the lookup. For
        // example, a zone starting at id 7 sets 6, and then 7 is shown.
        this.GuideWhich = guides[0].Id - 1;
        ShowNextGuide();
        return true;
    }

    float startTime;

    void Update()
    {
        if (Application.loadedLevelName.Equals("Battle"))
        {
            if (currGuide == null)
            {
                // ZoneID is the last started zone, so after zone 5, 6 or 7 has run this keeps
                // asking for zone 4, which is refused once zone 4 is finished.
                if (ZoneID == 5 || ZoneID == 6 || ZoneID == 7)
                {
                    StartGuideZoneByID(4);
                }

                if (GameRunningData.Instance.LevelId == 0 && !GameRunningData.Instance.FinishedGuideZoneID.Contains(22))
                {
                    if (BattleScene.Instance.hero.transform.localPosition.x > 15.2f)
                    {
                        StartGuideZoneByID(22);
                    }
                }

                // Zone 11 starts when any Zombie is ahead of the hero and within weapon 1's RangeX
                // and RangeY. When the hero is flipped, x is mirrored: a zombie 3 units to the
                // left then gives distance.x 3, so it counts as ahead.
                if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(11))
                {
                    foreach (Character enemy in BattleScene.Instance.GetEnemies())
                    {
                        if (!(enemy is Zombie))
                        {
                            continue;
                        }

                        Vector3 distance = enemy.transform.position - BattleScene.Instance.hero.transform.position;
                        if (BattleScene.Instance.hero.Flipped)
                        {
                            distance.x = -distance.x;
                        }
                        if (distance.x < 0)
                        {
                            continue;
                        }

                        if (distance.x <= DataManager.Weapons.GetObject(1).RangeX && Mathf.Abs(distance.y) <= DataManager.Weapons.GetObject(1).RangeY)
                        {
                            StartGuideZoneByID(11);
                        }
                    }
                }
            }
            else if (currGuide.Id == 8)
            {
                BattleScene.Instance.battleGo.ShowGo();
            }
        }

        // Any non-zero axis among the comma-separated SimInput names ends the step. All listed
        // axes are reset to 0 so the same input is not counted by the next step.
        if (currGuide != null && !string.IsNullOrEmpty(currGuide.SimInput))
        {
            string[] inputs = currGuide.SimInput.Split(',');
            foreach (var input in inputs)
            {
                if (SimInput.GetAxis(input) != 0)
                {
                    if (currGuide.Id == 8)
                    {
                        // Step 8 cannot end until the hero reaches x 1. The return skips the rest
                        // of Update for this frame.
                        if (BattleScene.Instance.hero.transform.position.x < 1)
                        {
                            return;
                        }
                    }

                    foreach (var inputTemp in inputs)
                    {
                        SimInput.SetAxis(inputTemp, 0);
                    }
                    ShowGuideOver();
                    break;
                }
            }
        }

        if (currGuide != null && currGuide.Id == 15)
        {
            if (!SpecialFlag && PanelWeaponControler.m_pIns.InitWeaponFlag)
            {
                PanelWeaponControler.SelectWeapon = 4;
                SpecialFlag = true;
            }
        }

        if (currGuide != null && currGuide.Id == 26)
        {
            if (!SpecialFlag)
            {
                PanelZhiwawaControler.m_pIns.ScrollByID(9);
                SpecialFlag = true;
            }
        }
    }

    public void ShowNextGuide()
    {
        SpecialFlag = false;
        startTime = Time.time;
        GuideWhich++;
        currGuide = DataManager.GuideDatas.GetObject(GuideWhich);
        // The zone ends on a missing row or a row of another zone. Only the mask is hidden; the
        // controller object stays active.
        if (currGuide == null || currGuide.ZoneId != ZoneID)
        {
            GameRunningData.Instance.FinishedGuideZoneID.Add(ZoneID);
            GameRunningData.Save();
            currGuide = null;
            Mask.SetActive(false);
        }
        else
        {
            if (!string.IsNullOrEmpty(currGuide.CopyButton))
            {
                string[] CopyButtonName = currGuide.CopyButton.Split(',');
                CopyButton.gameObject.SetActive(true);
                foreach (var item in CopyButtonName)
                {
                    // Names are looked up as paths under this controller, and only active buttons
                    // are copied.
                    Transform srcButton = this.transform.Find(item);
                    if (srcButton != null && srcButton.gameObject.activeSelf)
                    {
                        CopyButtonGameObject(srcButton);
                    }
                }
                // Originals are hidden only after all copies exist, which leaves the copies as the
                // visible targets.
                foreach (var button in this.srcButton)
                {
                    button.gameObject.SetActive(false);
                }
            }
            else
            {
                CopyButton.gameObject.SetActive(false);
                // ShowArrow uses this position as a base; when UseButtonPos is off, the step's
                // offset replaces it.
                ShowArrow(new Vector3(1000, 1000));
            }

            if (!string.IsNullOrEmpty(currGuide.Text))
            {
                GirlSay.SetActive(true);
                if (girlText == null)
                {
                    girlText = GirlSay.transform.FindChild("GirlText").GetComponent<UILabel>();
                    girlName = GirlSay.transform.FindChild("GirlaNme").GetComponent<UILabel>();
                }

                GirlSay.transform.localPosition = new Vector3(currGuide.NPCPositionX, currGuide.NPCPositionY);
                girlText.text = currGuide.Text;
                girlName.GetComponent<UILabel>().text = currGuide.NPCName;
            }
            else
            {
                GirlSay.SetActive(false);
            }
            AudioManager.PlaySound(currGuide.SoundPath);

            // Only a TimeScale of 0 is applied. It pauses the game and saves the running scale so
            // ShowGuideOver can restore it.
            if(currGuide.TimeScale == 0)
            {
                beforeTime = Time.timeScale;
                Time.timeScale = currGuide.TimeScale;
            }
        }
    }

    public void ShowGuideOver()
    {
        AudioManager.PlaySound(AudioManager.SelectFilePath);

        if (srcButton != null && srcButton.Count > 0)
        {
            foreach (var button in srcButton)
            {
                // For step 16 the originals stay hidden after the step ends.
                if(currGuide.Id != 16)
                {
                    button.gameObject.SetActive(true);
                }
            }

            // Zone 4 copies have their SwitchButton disabled, so the original's OnClick is called
            // here to perform the real switch.
            if (currGuide.ZoneId == 4)
            {
                srcButton[0].GetComponent<SwitchButton>().OnClick();
            }
            srcButton.Clear();
        }

        if (currGuide.Id == 20)
        {
            ShopUIControler.m_pIns.OpenNotByClick(1);
        }

        CopyButton.DestroyAllChild();
        CopyButton.gameObject.SetActive(false);
        ShowArrow(new Vector3(1000, 1000));

        // Restored before ShowNextGuide, so a following pausing step saves the running scale and
        // not 0.
        if (currGuide.TimeScale == 0)
        {
            Time.timeScale = beforeTime;
        }

        ShowNextGuide();
    }

    private void CopyButtonGameObject(Transform _srcButton)
    {
        srcButton.Add(_srcButton);
        Transform Item = Instantiate(_srcButton) as Transform;
        CopyButton.AttachChild(Item);
        Item.position = _srcButton.position;
        Item.rotation = _srcButton.rotation;
        // The clone takes the original's world position and rotation, and its scale is multiplied
        // by the step's LocalScale.
        Item.localScale = _srcButton.localScale * currGuide.LocalScale;

        if (currGuide.Id == 20 || currGuide.ZoneId == 21|| currGuide.ZoneId == 22)
        {
            Item.gameObject.AddComponent<UIButton>();
        }

        if(currGuide.ZoneId == 4)
        {
            Item.gameObject.GetComponentInChildren<SwitchButton>().enabled = false;
            Item.gameObject.AddComponent<UIButton>();
        }

        // Any UIButton on the copy or its children ends the step on click; a copy without one
        // leaves the step to a tap or a simulated input.
        UIButton uiButton = Item.gameObject.GetComponentInChildren<UIButton>();
        if (uiButton != null)
        {
            EventDelegate call = new EventDelegate(this, "ShowGuideOver");
            EventDelegate.Add(uiButton.onClick, call);
        }

        ShowArrow(_srcButton.position);
    }

    public void OnClick()
    {
        // Time.time stands still while timeScale is 0, so the tap delay is checked only while time
        // runs; paused steps accept taps at once.
        if(Time.timeScale != 0)
        {
            if (Time.time - startTime < currGuide.TouchScreenDelayTime)
            {
                return;
            }
        }

        if (currGuide.TouchScreen)
        {
            if (currGuide.Id == 12)
            {
                BattleScene.Instance.missionComplete.transform.SetX(BattleScene.Instance.hero.transform.position.x);
                BattleScene.Instance.missionComplete.SetActive(true);
            }
            ShowGuideOver();
        }
    }

    private void ShowArrow(Vector3 _position)
    {
        this.Arrow.position = _position;
        if (currGuide != null)
        {
            // With UseButtonPos, the offset is added to the given position; otherwise the offset
            // becomes the arrow's whole local position.
            if (currGuide.UseButtonPos)
            {
                this.Arrow.localPosition = this.Arrow.localPosition + new Vector3(currGuide.ShowArrowOffsetX, currGuide.ShowArrowOffsetY);
            }
            else
            {
                this.Arrow.localPosition = new Vector3(currGuide.ShowArrowOffsetX, currGuide.ShowArrowOffsetY);
            }
            this.Arrow.localEulerAngles = new Vector3(0, 0, currGuide.ArrowEulerAngles);
            Transform finger = this.Arrow.FindChild("FingerAnim");
            if (finger != null)
            {
                finger.gameObject.SetActive(currGuide.ShowFinger);
            }

            Transform arrow = this.Arrow.FindChild("ArrowChild");
            if (arrow != null)
            {
                arrow.gameObject.SetActive(currGuide.ShowArrow);
            }
        }
    }
}
