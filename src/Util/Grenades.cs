/*
 * Pooled grenade explosion: Show borrows an instance from the pool, and Init places it, mirrors it
 * when flipped and schedules two timed calls. After 0.5 s, InvokePlaySound plays the boom, shakes
 * the screen and damages each living, non-Fence enemy inside a box around m_Center. After 1 s,
 * InvokeDie hands the object back to the pool.
 */
using System;
using UnityEngine;

public class Grenades : SceneObject
{
    bool Flipped;

    public Transform m_Center;

    public float Damage = 100f;

    public Vector2 DamageRange = new Vector2(3, 2);

    void Init(bool flipped, Vector3 pos, int damage, Vector2 damageRange)
    {
        Flipped = flipped;

        DamageRange = damageRange;
        Damage = damage;

        transform.position = pos;
        transform.localScale = new Vector3(Flipped ? -1 : 1, 1, 1);

        Invoke("InvokeDie", 1f);
        Invoke("InvokePlaySound", 0.5f);
    }

    public void InvokeDie()
    {
        PoolManager.Instance.ReturnResource(PoolManager.BombAnimFilePath, gameObject);
    }

    public void InvokePlaySound()
    {
        AudioManager.PlaySound(AudioManager.boomFilePath, 0.1f);
        BattleScene.Instance.ShakeScreen(0.1f, 1f);

        Character[] enemies = BattleScene.Instance.GetEnemies();

        foreach (Character enemy in enemies)
        {
            if (enemy.Dying)
            {
                continue;
            }

            if (enemy.CompareTag("Fence"))
            {
                continue;
            }

            Vector3 bombDistRef = enemy.transform.position - m_Center.position;
            // Axis-aligned box test, not a circle: with range (3, 2), an enemy 2.9 units left and
            // 1.5 up is hit, but one 3.1 units away is not.
            if (Mathf.Abs(bombDistRef.x) <= DamageRange.x && Mathf.Abs(bombDistRef.y) <= DamageRange.y)
            {
                // Roughly half the enemy's max life plus the flat Damage. For example, lifeMax 200
                // rolled at 0.5 gives 100, which is cut to 10 for defenceType 4 and becomes 110
                // with Damage 100.
                float hurt = enemy.lifeMax * UnityEngine.Random.Range(0.48f, 0.52f);
                if (enemy is Zombie && ((Zombie)enemy).defenceType == 4)
                {
                    hurt *= 0.1f;
                }
                enemy.TakeDamage(hurt + Damage, 0);
            }
        }
    }

    #region 静态方法
    /// <summary>
    /// 展示本类
    /// </summary>
    public static GameObject Show(bool Flipped, Vector3 pos, int damage, Vector2 damageRange)
    {
        GameObject go = PoolManager.Instance.BorrowResource(PoolManager.BombAnimFilePath);
        Grenades script = go.GetComponent<Grenades>();
        script.Init(Flipped, pos, damage, damageRange);
        return go;
    }
    #endregion
}
