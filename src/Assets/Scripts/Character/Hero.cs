/*
 * Drives the player character in battle. Each frame UpdateBehaviour reads SimInput axes for
 * movement, firing, ammo buying, weapon switching, grenades and medkits, then sets the animator
 * flags. Weapons live in the weapons slots and as children of weaponMount. Start attaches each
 * slot's model, UpdateWeapon activates one model and caches its animators, and Fire uses those
 * animators either to launch a pooled bullet or to run a hitscan pass against BattleScene enemies.
 * Hero stats come from DataManager through InitData, which both Init and Resurrection run, and
 * setting ignoreUpdate stops Start and Update early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hero : Character
{
    /// <summary>
    /// Hero data id, read from GameRunningData in InitData; hero-specific effects below compare
    /// Util.GetOriginalID(id) against fixed ids.
    /// </summary>
    public int id;
    /// <summary>
    /// Weapon slots, with weaponIndex picking the active one; the loops below skip null slots and
    /// slots whose WeaponId is 0.
    /// </summary>
    public BattleWeapon[] weapons;
    public Transform weaponMount;
    public int weaponIndex;

    /// <summary>
    /// Original weapon id that earns weaponBuff: damage d becomes d + d * weaponBuff, so 50 with a
    /// buff of 0.2 gives 60.
    /// </summary>
    public int favoriteWeapon;
    public float weaponBuff;
    public float armor;

    public float buy_AmmoCooldown = 0.5f;
    private float _buy_AmmoCooldown;
    /// <summary>
    /// How many Buy Ammo requests with an axis value other than 1 still open the confirmation
    /// dialog; Start sets it to 2.
    /// </summary>
    private int _buy_AmmoDialog;

    public float grenadesCooldown = 0.5f;
    private float _grenadesCooldown;

    public float medicalCooldown = 0.5f;
    private float _medicalCooldown;

    /// <summary>
    /// When true, Start skips weapon setup, Update skips all behaviour, and UpdateWeapon plays no
    /// sound and resets no triggers.
    /// </summary>
    public bool ignoreUpdate;

    /// <summary>
    /// Seconds until the next shot is allowed; OnFire sets it to the weapon's Cooldown and
    /// UpdateBehaviour counts it down.
    /// </summary>
    private float _weaponCooldown;
    /// <summary>
    /// Feeds the animator's "shooting" flag; OnFire sets it, and it is cleared when the cooldown
    /// runs out or the weapon changes.
    /// </summary>
    private bool _shooting;

    private Animator[] _weaponAllAnimator;
    private Animator _weaponGunfireAnimator;
    private Animator _JumpCasingsAnimator;

    private int _gunType;
    /// <summary>
    /// Shots counted by Fire; Fire raises _hitCounter only when a hitscan pass finds at least one
    /// target.
    /// </summary>
    private int _fireCounter;
    public int _hitCounter;
    /// <summary>
    /// Set true in Start; lets OnFire refund shots of the loot weapon in level 9.
    /// </summary>
    public bool NotReduceAmmoFlag;

    private float _playTime;

    private float _tickTimer;
    /// <summary>
    /// Seconds between passive heals for the hero whose original id is 5.
    /// </summary>
    private float tickInterval = 1f;

    public float HitRate
    {
        get
        {
            // Ratio of hits to shots, e.g. 4 hits over 10 shots gives 0.4; before any shot it
            // reports 1 instead of dividing by zero.
            return _fireCounter == 0 ? 1 : (float)_hitCounter / _fireCounter;
        }
    }

    public float PlayTime
    {
        get { return _playTime; }
    }

    public override void Init(GameObjectPool pool)
    {
        base.Init(pool);
        // Stats are reloaded after the base init, so every Init, including the one Resurrection
        // makes, restores data values.
        InitData();
    }

    public virtual void InitData()
    {
        if (lifeBar != null)
        {
            SetLifeBarActive(true);
        }
        // Clears the dying flag so a hero revived after Die leaves the death animation.
        animator.SetBool("dying", false);
        UpdateLifeBar();

        id = GameRunningData.Instance.HeroId;
        HeroData data = DataManager.Heroes.GetObject(id);
        moveSpeed = data.MoveSpeed;
        lifeMax = data.LifeMax;
        favoriteWeapon = data.FavoriteWeaponID;
        weaponBuff = data.WeaponBuff;
        armor = data.Armor;
        hitSound = data.HurtSoundPath;
        dieSound = data.DieSoundPath;
    }
    protected override void Start()
    {
        base.Start();
        
        if (ignoreUpdate)
        {
            return;
        }

        _buy_AmmoDialog = 2;
        NotReduceAmmoFlag = true;

        // Each set slot with WeaponId 0 is logged and emptied; every other set slot gets its model
        // attached under weaponMount.
        for (int i = 0; i < weapons.Length; ++i)
        {
            if (weapons[i] != null)
            {
                if (weapons[i].WeaponId == 0)
                {
                    Debug.Log("WeaponId Error");
                    weapons[i] = null;
                }
                else
                {
                    AttachWeapon(weapons[i].WeaponId, i);
                }
            }
        }

        // Equips the starting slot with startFlag so no equip sound plays; for an empty slot
        // GetWeaponData returns null and UpdateWeapon returns at once.
        UpdateWeapon(GetWeaponData(weaponIndex), true);
        RefreshAmmotext();
    }

    /// <summary>
    /// 采购武器的时候默认附加该武器，一次性附加，屏蔽掉将附加武器隐藏的bug
    /// </summary>
    public void AttachWeapon(int weaponId, int index)
    {
        // The prefab name doubles as the child name under weaponMount, which is how an already
        // attached weapon is detected.
        WeaponData weaponData = DataManager.Weapons.GetObject(weaponId);

        //如果武器泡装备列表里面已存在，直接返回
        if (weaponMount.FindChild(weaponData.PrefabName) != null)
        {
            Debug.LogWarning("Weapon " + weaponData.PrefabName + " already exists!");
            return;
        }

        HeroData heroData = DataManager.Heroes.GetObject(id);
        // The model is always loaded from the Boy folder, whatever the hero's WeaponPathPrefix.
        GameObject prefab = Resources.Load<GameObject>("Prefab/Weapons/Boy/" + weaponData.PrefabName);
        GameObject heroClone = (GameObject)Object.Instantiate(prefab);

        // The transform reset runs only for heroes whose WeaponPathPrefix contains "Boy".
        if (heroData.WeaponPathPrefix.Contains("Boy"))
        {
            heroClone.transform.localScale = Vector3.one;
            heroClone.transform.localRotation = Quaternion.identity;
            heroClone.transform.localPosition = Vector3.zero;
        }
        // Instantiate names the copy with a "(Clone)" suffix; restoring the prefab name lets the
        // FindChild check above and SetChildActive in UpdateWeapon find it by PrefabName.
        heroClone.name = prefab.name;

        weaponMount.AttachChild(heroClone.transform, true);
    }

    public WeaponData GetWeaponData(int index)
    {
        // Returns null for an out-of-range index or an empty slot, e.g. index 3 when there are
        // three slots.
        if (index < 0 || index >= weapons.Length || weapons[index] == null)
        {
            return null;
        }
        int weaponId = weapons[index].WeaponId;
        return DataManager.Weapons.GetObject(weaponId);
    }

    public void UpdateWeapon(WeaponData weaponData, bool startFlag = false)
    {
        if (weaponData == null)
        {
            return;
        }

        // The equip sound plays only for a real switch, not for the first equip from Start.
        if (!ignoreUpdate && !startFlag)
        {
            AudioManager.PlaySound(weaponData.EquipSoundPath, 0.1f);
        }

        // Zeroing the cooldown lets the new weapon fire on the next frame.
        _weaponCooldown = 0;
        if (_weaponGunfireAnimator != null && !ignoreUpdate)
        {
            // Unity triggers stay set until consumed, so pending fire and jump triggers on the
            // outgoing weapon are cleared before its animators are dropped.
            _weaponGunfireAnimator.ResetTrigger("fire");
        }

        //设置对应武器显示
        Transform model = weaponMount.SetChildActive(weaponData.PrefabName);
        animator.SetInteger("weaponType", weaponData.AnimType);

        //甩弹壳动画
        if (_JumpCasingsAnimator != null && !ignoreUpdate)
        {
            _JumpCasingsAnimator.ResetTrigger("jump");
        }
        // Sorts the model's animators: any whose name contains "JumpCasingsAnim" becomes the
        // casing animator, and every other one overwrites the gunfire slot, so the last one found
        // wins; both stay null when nothing matches.
        _weaponAllAnimator = model.GetComponentsInChildren<Animator>();
        _JumpCasingsAnimator = null;
        _weaponGunfireAnimator = null;

        for (int i = 0; i < _weaponAllAnimator.Length; i++)
        {
            if (_weaponAllAnimator[i].name.Contains("JumpCasingsAnim"))
            {
                _JumpCasingsAnimator = _weaponAllAnimator[i];
            }
            else
            {
                _weaponGunfireAnimator = _weaponAllAnimator[i];
            }
        }

        _shooting = false;
    }

    protected override void Update()
    {
        if (ignoreUpdate)
        {
            return;
        }
        
        base.Update();
    }

    public override void HealByScale(float value, float min = 0)
    {
        base.HealByScale(value, min);
        AddExtraPrefab("Prefab/Effect/AddBlood", new Vector3(0, 0), 0.5f);
        AudioManager.PlaySound(AudioManager.healFilePath, 0.1f);
    }
    protected override void UpdateBehaviour()
    {
        // Passive regeneration: every tickInterval seconds heals lifeMax times SkillParameter,
        // e.g. 200 × 0.01 = 2 life per second; resetting the timer to 0 drops any overshoot.
        if (Util.GetOriginalID(id) == 5)
        {
            _tickTimer += Time.deltaTime;
            if(_tickTimer >= tickInterval)
            {
                _tickTimer = 0;
                Heal(lifeMax * DataManager.Heroes.GetObject(id).SkillParameter);
            }
        }

        _playTime += Time.deltaTime;
        // Axis input goes straight into position at ActualMoveSpeed per second, with no collision
        // or bounds check here.
        Vector3 direction = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
        Vector3 targetPosition = transform.position + Time.deltaTime * direction * ActualMoveSpeed;

        transform.position = targetPosition;

        bool moveToFlag = direction.sqrMagnitude > 0;
        float attackDirection = SimInput.GetAxis("Fire");

        if (moveToFlag)
        {  
            // Moving against the firing direction (x signs differ, e.g. moving left while Fire is
            // 1) sets "reversed" and keeps the current facing; otherwise the hero turns toward the
            // movement.
            bool reversed = direction.x * attackDirection < 0;
            if (reversed)
            {
                animator.SetBool("reversed", true);
            }
            else
            {
                UpdateFlipping(direction);
                animator.SetBool("reversed", false);
            }
        }
        else if (attackDirection != 0)
        {
            // Standing still while firing turns the hero toward the fire direction.
            UpdateFlipping(new Vector3(attackDirection, 0));
        }

        _weaponCooldown -= Time.deltaTime;
        // The shooting flag lasts one cooldown; holding Fire shoots again as soon as it expires,
        // because OnFire restarts the cooldown.
        if (_weaponCooldown <= 0)
        {   
            _shooting = false;

            if (attackDirection != 0)
            {
                UpdateFlipping(new Vector3(attackDirection, 0));
                OnFire();
            }
        }

        _buy_AmmoCooldown -= Time.deltaTime;
        //自动购买弹药
        float buyAmmo = SimInput.GetAxis("Buy Ammo");
        if (_buy_AmmoCooldown <= 0 && buyAmmo != 0)
        {
            //判断自动购买弹药冲量
            _buy_AmmoCooldown = buy_AmmoCooldown;

            // Each purchase costs 5 gems, the same price BuyAmmo deducts.
            int gem = 5;
            // In level 0 every filled slot gains one full capacity for free, with no dialog or gem
            // cost.
            if (GameRunningData.Instance.LevelId == 0)
            {
                for (int i = 0; i < weapons.Length; ++i)
                {
                    if (weapons[i] == null || weapons[i].WeaponId == 0) continue;
                    WeaponData weaponData = DataManager.Weapons.GetObject(weapons[i].WeaponId);
                    weapons[i].Ammo += weaponData.AmmoCapacity;  
                }
            }
            else if(Util.CanBuy(0, gem))
            {
                bool showFlag = false;
                // A value of exactly 1 buys directly. Other values, such as the 2 that OnFire
                // writes on an empty click, open the dialog while _buy_AmmoDialog stays
                // non-negative: starting from 2, the first two such requests show it and the third
                // buys outright.
                if (buyAmmo == 1)
                {
                    showFlag = false;
                }
                else
                {
                    _buy_AmmoDialog--;
                    if (_buy_AmmoDialog < 0)
                    {
                        showFlag = false;
                    }
                    else
                    {
                        showFlag = true;
                    }
                }

                if (showFlag)
                {
                    // The dialog's children are relabelled by name so it shows only the ammo
                    // price. Ok is rewired to close the dialog and then call BuyAmmo through
                    // EventDelegate, which finds the method by name, so renaming BuyAmmo breaks
                    // this button.
                    Transform result = DialogUIControl.Instance.ShowBuyGemsDialogNoXINSHOU(true, 0, gem, false, () =>
                    {
                        BuyAmmo();
                    });

                    if (result != null)
                    {
                        for (int jj = 0; jj < result.childCount; jj++)
                        {
                            GameObject go = result.GetChild(jj).gameObject;
                            if (go.name.Equals("Title"))
                            {
                                go.GetComponent<UILabel>().text = string.Empty;
                            }
                            else if (go.name.Equals("Count"))
                            {
                                go.GetComponent<UILabel>().text = string.Empty;
                            }
                            else if (go.name.Equals("Gem"))
                            {
                                go.gameObject.SetActive(false);
                            }
                            else if (go.name.Equals("Ammo"))
                            {
                                go.gameObject.SetActive(true);
                                go.GetComponent<UILabel>().text = gem.ToString();
                            }
                            else if (go.name.Equals("Label"))
                            {
                                go.GetComponent<UILabel>().text = string.Empty;
                            }
                            else if (go.name.Equals("Ok"))
                            {
                                go.GetComponentInChildren<UILabel>().text = GlobalText.Queding;

                                List<EventDelegate> click = go.GetComponent<UIButton>().onClick;
                                click.Clear();
                                EventDelegate.Add(click, new EventDelegate(DialogUIControl.Instance, "OnCloseClick"));
                                EventDelegate.Add(click, new EventDelegate(this, "BuyAmmo"));


                            }
                        }
                    }
                }
                else
                {
                    BuyAmmo();
                }
            }
            else
            {
                // When Util.CanBuy fails, the dialog shows the Ammo2 label together with the gem
                // amount from Util.GetBuyDataByGoldOrGem.
                Transform result = DialogUIControl.Instance.ShowBuyGemsDialogNoXINSHOU(true, 0, gem, false, () =>
                {
                    BuyAmmo();
                });

                if (result != null)
                {
                    for (int jj = 0; jj < result.childCount; jj++)
                    {
                        GameObject go = result.GetChild(jj).gameObject;
                        if (go.name.Equals("Title"))
                        {
                            go.GetComponent<UILabel>().text = string.Empty;
                        }
                        else if (go.name.Equals("Count"))
                        {
                            go.GetComponent<UILabel>().text = string.Empty;
                        }
                        else if (go.name.Equals("Gem"))
                        {
                            go.gameObject.SetActive(false);
                        }
                        else if (go.name.Equals("Ammo2"))
                        {
                            go.gameObject.SetActive(true);
                            go.GetComponent<UILabel>().text = gem.ToString();
                            var b = Util.GetBuyDataByGoldOrGem(0, gem, false);
                            go.transform.FindChild("Label2").GetComponent<UILabel>().text = b.Gem.ToString();
                        }
                    }
                }
            }

            // Clearing the axis turns each press into one request instead of one per cooldown.
            SimInput.SetAxis("Buy Ammo", 0);

            RefreshAmmotext();
        }

        //切换武器
        float changeWeapon = SimInput.GetAxis("Change Weapon");

        // Change Weapon carries the slot index, so 0 means no request and slot 0 can't be chosen
        // through this axis; picking the current slot is ignored.
        if (changeWeapon != 0 && weaponIndex != (int)changeWeapon)
        {
            weaponIndex = (int)changeWeapon;
            UpdateWeapon(GetWeaponData(weaponIndex));
            RefreshAmmotext();

            // Prompts for ammo when the new weapon uses ammo and its slot is empty.
            BattleScene.Instance.ShowBuyAmmo(GetWeaponData(weaponIndex).AmmoCapacity > 0 && weapons[weaponIndex].Ammo == 0, 5);
        }

        //手雷爆炸
        _grenadesCooldown -= Time.deltaTime;
        float grenades = SimInput.GetAxis("Grenades");
        if (_grenadesCooldown <= 0 && grenades != 0)
        {
            AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath);

            _grenadesCooldown = grenadesCooldown;

            // Outside level 0 each throw spends a grenade. Starting at 0, the count drops to -1,
            // is clamped back to 0 and opens a gift offer instead of a throw; in level 0 the count
            // never changes.
            if (GameRunningData.Instance.LevelId != 0)
            {
                GameRunningData.Instance.GrenadesCount--;
            }
            if (GameRunningData.Instance.GrenadesCount < 0)
            {
                GameRunningData.Instance.GrenadesCount = 0;
                if (!GameRunningData.Instance.LuckyGiftIsBuy)
                {
                    GiftUIControl.Instance.ShowXINSHOU();
                }
                else
                {
                    GiftUIControl.Instance.ShowDAOJV(null);
                }
            }
            else
            {
                // Item data 2 supplies the grenade's integer parameter and its hit range.
                ItemData item = DataManager.ItemDatas.GetObject(2);
                Grenades.Show(Flipped, transform.position, (int)item.Parameter, new Vector2(item.RangeX, item.RangeY));
            }
            BattleScene.Instance.Grenades.RefreshUI();
        }

        //急救包
        _medicalCooldown -= Time.deltaTime;
        float medical = SimInput.GetAxis("Medical");
        if (_medicalCooldown <= 0 && medical != 0)
        {
            AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath);

            _medicalCooldown = medicalCooldown;

            // Same counting as for grenades; item 1's Parameter is passed to HealByScale.
            if (GameRunningData.Instance.LevelId != 0)
            {
                GameRunningData.Instance.MedicalCount--;
            }
            if (GameRunningData.Instance.MedicalCount < 0)
            {
                GameRunningData.Instance.MedicalCount = 0;
                if (!GameRunningData.Instance.LuckyGiftIsBuy)
                {
                    GiftUIControl.Instance.ShowXINSHOU();
                }
                else
                {
                    GiftUIControl.Instance.ShowDAOJV(null);
                }
            }
            else
            {
                ItemData item = DataManager.ItemDatas.GetObject(1);
                HealByScale(item.Parameter);
            }
            BattleScene.Instance.Medical.RefreshUI();
        }

        animator.SetBool("moving", moveToFlag);
        animator.SetBool("shooting", _shooting);
    }

    public void RefreshAmmotext()
    {
        if (BattleScene.Instance == null) return;

        int ammoCapacity = GetWeaponData(weaponIndex).AmmoCapacity;
        // A negative capacity hides the counter, 0 shows an unlimited label, and a positive one
        // shows ammo over capacity, e.g. "12/30".
        if (ammoCapacity < 0)
        {
            BattleScene.Instance.AmmoText.gameObject.SetActive(false);
        }
        else if (ammoCapacity == 0)
        {
            BattleScene.Instance.AmmoText.gameObject.SetActive(true);
            BattleScene.Instance.AmmoText.text = "无限  ";
        }
        else
        {
            BattleScene.Instance.AmmoText.gameObject.SetActive(true);
            BattleScene.Instance.AmmoText.text = weapons[weaponIndex].Ammo.ToString() + "/" + ammoCapacity;
        }
    }

    private void BuyAmmo()
    {
        // Charges 5 gems and adds one full capacity to every filled slot; it adds rather than tops
        // up, so 12 rounds with capacity 30 become 42.
        int gem = 5;

        CollectInfoManager.BuyAmmoSuccess();

        BattleScene.Instance.BuyAmmoSuccess();
        BattleScene.Instance.AddGem(-gem);

        for (int i = 0; i < weapons.Length; ++i)
        {
            if (weapons[i] == null || weapons[i].WeaponId == 0) continue;
            WeaponData weaponData = DataManager.Weapons.GetObject(weapons[i].WeaponId);
            weapons[i].Ammo += weaponData.AmmoCapacity;
        }

        RefreshAmmotext();
    }
    public void OnFire()
    {
        WeaponData weaponData = GetWeaponData(weaponIndex);

        // The cooldown is set before the ammo check, so a dry click also waits one weapon cooldown
        // before the next try.
        _weaponCooldown = weaponData.Cooldown;

        // Only weapons with positive capacity run dry. This path shows the buy prompt and writes 2
        // to Buy Ammo, which UpdateBehaviour then handles through the dialog path.
        if (weaponData.AmmoCapacity > 0 && weapons[weaponIndex].Ammo <= 0)
        {
            BattleScene.Instance.ShowBuyAmmo(true, 5);
            SimInput.SetAxis("Buy Ammo", 2);
            BattleScene.Instance.BuyAmmoShake();
            AudioManager.PlaySound(weaponData.OutOfAmmoSoundPath);
        }
        else
        {
            animator.SetTrigger("shootTrigger");
            // Ammo is decremented even for weapons with capacity 0 or less; for those the count is
            // never checked or shown.
            weapons[weaponIndex].Ammo--;
            // Refunds the round when the active weapon is the level's loot weapon in level 9, so
            // it doesn't lose ammo there.
            if (NotReduceAmmoFlag && BattleScene.Instance.LootWeaponID != -1 && BattleScene.Instance.levelData.Id == 9 && weapons[weaponIndex].WeaponId == BattleScene.Instance.LootWeaponID)
            {
                weapons[weaponIndex].Ammo += 1;
            }
            _shooting = true;
            // Weapons flagged TriggerFireByAnimation shoot later, when OnAttack calls Fire.
            if (!weaponData.TriggerFireByAnimation)
            {
                Fire();
            }
            RefreshAmmotext();
        }
    }

    /// <summary>
    /// 开枪
    /// </summary>
    public void Fire()
    {
        WeaponData weaponData = GetWeaponData(weaponIndex);

        AudioManager.PlaySound(weaponData.FireSoundPath);

        if (_JumpCasingsAnimator != null)  //有甩弹壳动画
        {
            _JumpCasingsAnimator.SetTrigger("jump");
        }
        //有枪火小动画
        if (_weaponGunfireAnimator != null)
        {
            _weaponGunfireAnimator.SetTrigger("fire");

            // With a gunfire animator and a bullet prefab, a pooled projectile carries the shot
            // and Fire returns without the hitscan pass; _hitCounter isn't raised here.
            if (!string.IsNullOrEmpty(weaponData.BulletPrefab))
            {
                GameObject newBullet = PoolManager.Instance.BorrowResource(weaponData.BulletPrefab);
                newBullet.transform.parent = BattleScene.Instance.enemiesRoot;
                Bullet bulletComponent = newBullet.GetComponent<Bullet>();
                bulletComponent.attackType = weaponData.AttackType;

                // Same bonuses as the hitscan path: favorite weapon, hero 7 below half life, and
                // hero 9 scaled by combo capped at 100, e.g. combo 150 with SkillParameter 0.01
                // gives ×2.
                float d = weaponData.Damage;
                if (Util.GetOriginalID(weaponData.Id) == favoriteWeapon) d += d * weaponBuff;
                if (Util.GetOriginalID(id) == 7 && life / lifeMax < 0.5f) d *= (1 + DataManager.Heroes.GetObject(id).SkillParameter);
                if (Util.GetOriginalID(id) == 9) d *= (1 + Mathf.Min(BattleScene.Instance.combo._comboCounter, 100) * DataManager.Heroes.GetObject(id).SkillParameter);

                bulletComponent.hitSound = weaponData.HitSoundPath;
                bulletComponent.Init(PoolManager.Instance._resourcePool[weaponData.BulletPrefab]);
                bulletComponent.damage = d;
                bulletComponent.maxDistance = weaponData.BulletsMaxRange;
                bulletComponent.moveSpeed = new Vector2(weaponData.BulletsSpeed, 0);
                bulletComponent.FreezingTime = weaponData.FreezingTime;
                bulletComponent.Knockback = weaponData.Knockback;
                bulletComponent.damageRange = new Vector2(weaponData.RangeX, weaponData.RangeY);
                bulletComponent.SetFlipped(Flipped);
                newBullet.transform.position = _weaponGunfireAnimator.transform.position;
                _fireCounter++;
                return;
            }
        }
        // Hitscan keeps living, non-fence enemies ahead of the hero, within RangeX forward and
        // RangeY vertically. The key is forward distance plus y × 0.001, so targets are ordered
        // nearest first with y breaking ties; an enemy whose key matches one already listed is
        // left out and takes no damage.
        SortedList<float, Character> list = new SortedList<float, Character>();
        Character[] enemies = BattleScene.Instance.GetEnemies();
        for (int i = 0; i < enemies.Length; i++)
        {
            Character enemy = enemies[i];

            if (enemy.Dying)
            {
                continue;
            }

            if (enemy.CompareTag("Fence")) continue; // 忽略栅栏类敌人
            Vector3 deltaPosition = enemy.transform.position - transform.position;
            // Mirroring x when flipped makes "ahead" positive for either facing.
            if (Flipped)
            {
                deltaPosition.x = -deltaPosition.x;
            }

            if (deltaPosition.x < 0)
            {
                continue;
            }

            if (deltaPosition.x <= weaponData.RangeX && Mathf.Abs(deltaPosition.y) <= weaponData.RangeY)
            {
                // The hit sound plays for every enemy in range, including one left out as a
                // duplicate.
                AudioManager.PlaySound(weaponData.HitSoundPath);
                if (!list.ContainsKey(deltaPosition.x + deltaPosition.y * 0.001f))
                {
                    list.Add(deltaPosition.x + deltaPosition.y * 0.001f, enemy);
                }
                else
                {
                    Debug.LogWarning("target:" + enemy.name + " already exists in the same position!");
                }
            }
        }
        _fireCounter++;
        if (list.Count > 0) _hitCounter++;

        //命中特效（散弹枪，轰炸枪）
        if (weaponData.AnimType == 8)
        {
            // Chains line segments from the muzzle through each target in order, each one rotated
            // toward its target and stretched by distance / 4.3 along x.
            Vector3 gunfirePosition = _weaponGunfireAnimator.transform.position;

            foreach (KeyValuePair<float, Character> pair in list)
            {
                //命中效果
                if (!string.IsNullOrEmpty(weaponData.BulletLinePrefab))
                {
                    GameObject BulletLine = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
                    BulletLine.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
                    BulletLine.transform.parent = BattleScene.Instance.enemiesRoot;
                    BulletLine.transform.position = Vector3.zero;
                    Vector2 tmp = pair.Value.transform.position - gunfirePosition;
                    float jd = Mathf.Atan2(tmp.y, tmp.x) * Mathf.Rad2Deg;
                    BulletLine.transform.rotation = Quaternion.AngleAxis(jd, Vector3.forward);
                    //缩放（格式斯比缩放到节）
                    BulletLine.transform.localScale = new Vector3(tmp.magnitude / 4.3f, 1, 1);
                    BulletLine.transform.position = gunfirePosition;
                    //实现连续的线性
                    gunfirePosition = pair.Value.transform.position;
                }
            }
        }

        //伤害和击中效果
        float damagedRange = 0;
        // finalDistance starts at full range and ends at the farthest damaged target; it sets the
        // length of the line drawn at the end.
        float finalDistance = weaponData.RangeX;
        float finalDamage = weaponData.Damage;

        //喜爱的武器伤害增加
        //包含对应的皮肤
        if (Util.GetOriginalID(weaponData.Id) == favoriteWeapon)
        {
            finalDamage += finalDamage * weaponBuff;
        }

        if (Util.GetOriginalID(id) == 7 && life / lifeMax < 0.5f) finalDamage *= (1 + DataManager.Heroes.GetObject(id).SkillParameter);
        if (Util.GetOriginalID(id) == 9) finalDamage *= (1 + Mathf.Min(BattleScene.Instance.combo._comboCounter, 100) * DataManager.Heroes.GetObject(id).SkillParameter);

        foreach (KeyValuePair<float, Character> pair in list)
        {
            // For hero 8, each listed zombie whose defenceType isn't 4 may have its head burst
            // with chance SkillParameter, even if the damage loop stops at that target.
            if (Util.GetOriginalID(id) == 8 && Random.value < DataManager.Heroes.GetObject(id).SkillParameter && pair.Value is Zombie && (pair.Value.defenceType != 4))
                (pair.Value as Zombie).HeadBoom();

            // Damage falls off with distance and with what earlier targets soaked. Example: 100
            // damage, Attenuation 0.5, RangeX 10, Piercing 0.25. A target at 4 takes 100 −
            // 100×0.5×0.4 = 80 and soaks 80×0.75 = 60; the next, at 6, takes 40 − 40×0.5×0.6 = 28.
            // Below 1 the loop stops, sparing every farther target.
            float rangeDamage = finalDamage - damagedRange;
            rangeDamage -= rangeDamage * weaponData.Attenuation * pair.Key / weaponData.RangeX;
            if (rangeDamage < 1) break;

            pair.Value.TakeDamage(rangeDamage, weaponData.AttackType);

            if (!string.IsNullOrEmpty(weaponData.HitEffectPrefab))
            {
                GameObject newHitEffect = PoolManager.Instance.BorrowResource(weaponData.HitEffectPrefab);
                newHitEffect.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.HitEffectPrefab];
                newHitEffect.transform.parent = BattleScene.Instance.enemiesRoot;
                newHitEffect.transform.position = pair.Value.transform.position;
            }

            if(weaponData.FreezingTime > 0)
            {
                pair.Value.Freeze(weaponData.FreezingTime);
            }

            if(weaponData.Knockback > 0)
            {
                // Knockback pushes the target away from the hero, negative when it stands to the
                // hero's left.
                if(this.transform.position.x > pair.Value.transform.position.x)
                {
                    pair.Value.Knockback(-weaponData.Knockback);
                }
                else
                {
                    pair.Value.Knockback(weaponData.Knockback);
                }
            }

            finalDistance = pair.Key;
            damagedRange += rangeDamage * (1 - weaponData.Piercing);
        }

        //红色命中效果（散弹枪）
        if (weaponData.AnimType == 8 && list.Count > 0)
        {
            return;
        }

        //没有击中对象，随便显示一个
        //如果有弹道特效预制，或者为特效动画武器
        if (_weaponGunfireAnimator != null && !string.IsNullOrEmpty(weaponData.BulletLinePrefab))
        {
            GameObject BulletLine = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
            BulletLine.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
            BulletLine.transform.parent = BattleScene.Instance.enemiesRoot;
            //先将rotation归零，
            BulletLine.transform.position = Vector3.zero;
            BulletLine.transform.rotation = Quaternion.identity;
            if (Flipped)
            {
                BulletLine.transform.Rotate(0, 180, 0);
            }
            BulletLine.transform.position = _weaponGunfireAnimator.transform.position;
            BulletLine.transform.localScale = new Vector3(finalDistance * 1.0f, BulletLine.transform.localScale.y);
        }
    }

    private void showGuide()
    {
        GuideUIControler.m_pIns.StartGuideZoneByID(21);
    }

    public override bool TakeDamage(float damage, int attackType = 0)
    {
        // In level 0 every hit schedules showGuide one second later.
        if (GameRunningData.Instance.LevelId == 0)
        {
            Invoke("showGuide", 1.0f);
        }

        // Armor removes damage × a/(1+a), with a = armor × 0.06: armor 10 gives a = 0.6, so 100
        // damage becomes 62.5. Hero 11 then scales the result by 1 − SkillParameter.
        damage -= damage * armor * 0.06f / (1 + armor * 0.06f);
        if (Util.GetOriginalID(id) == 11) damage *= (1 - DataManager.Heroes.GetObject(id).SkillParameter);
        
        // Screen shake and hurt effects happen only when the base reports the damage was taken.
        if (base.TakeDamage(damage, attackType))
        {
            BattleScene.Instance.ShakeScreen(0.05f, 0.2f);
            BattleScene.Instance.ShowDamageEffect();
            DamageOuch.ShowOuch(transform.position + new Vector3(0, 1.2f));

            return true;
        }
        return false;
    }

    public override void Die()
    {
        base.Die();
        // Resurrection shows the mount again.
        weaponMount.gameObject.SetActive(false);
    }

    public override void OnDead()
    {
        BattleScene.Instance.GameOver();

        AudioManager.PlaySound(AudioManager.ZhenZuoFilePath);
    }

    public void Resurrection()
    {
        AudioManager.PlaySound(AudioManager.ResurrectionFilePath);

        AudioManager.PlaySound(AudioManager.ChongHuoFilePath);

        GameObject go = AddExtraPrefab("Prefab/Effect/Resurrection", new Vector3(0, -0), -1);

        go.transform.position = this.transform.position;

        // If the level's loot weapon was bought, every slot holding a weapon with the same
        // original id is filled to capacity; slots at or above capacity keep their count.
        if (BattleScene.Instance.LootWeaponID != -1 && GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(BattleScene.Instance.LootWeaponID)))
        {
            foreach (BattleWeapon w in weapons)
            {
                if (w != null && w.WeaponId != 0 && Util.GetOriginalID(w.WeaponId) == Util.GetOriginalID(BattleScene.Instance.LootWeaponID))
                {
                    int v = DataManager.Weapons.GetObject(w.WeaponId).AmmoCapacity;
                    if (v > 0 && w.Ammo < v)
                    {
                        w.Ammo = v;
                    }
                }

            }
        }

        weaponMount.gameObject.SetActive(true);
        // Init(null) runs base.Init and then InitData, which clears the dying flag and reloads
        // stats.
        Init(null);
        Invincible(3f);
        RefreshAmmotext();
    }

    public override void UpdateLifeBar()
    {
        if (lifeBar != null)
        {
            // A life bar with a UI2DSprite is reactivated if hidden and filled to life/lifeMax
            // clamped to 0..1, e.g. 30 of 120 gives 0.25; any other life bar uses the base
            // behaviour.
            UI2DSprite lifeBarComponent = lifeBar.GetComponent<UI2DSprite>();
            if (lifeBarComponent == null)
            {
                base.UpdateLifeBar();
            }
            else
            {
                if (!lifeBar.activeInHierarchy)
                {
                    SetLifeBarActive(true);
                }
                lifeBarComponent.fillAmount = Mathf.Clamp(life / lifeMax, 0, 1);
            }
        }
    }
    /// <summary>
    /// This is how TriggerFireByAnimation weapons shoot, since OnFire skips Fire for them.
    /// </summary>
    public override void OnAttack()
    {
        Fire();
    }
}
