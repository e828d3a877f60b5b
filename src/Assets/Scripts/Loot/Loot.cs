/*
 * Pickup items that drift toward the hero and are collected. Each Update clamps the item's height
 * and pulls it toward the hero within attachDistance. Within pickUpDistance it calls PickUp once,
 * then either starts the dying animation or returns the object to its pool, or destroys it when
 * there is no pool. Subclasses override PickUp to grant their effect.
 */
using UnityEngine;

public class Loot : SceneObject
{
    //拾取物体的预制资源路径
    public string resourcePath;
    //对象池
    protected GameObjectPool pool;

    //具体的拾取物数量
    public float value;

    //拾取物体时播放的声音
    public string pickUpSound;

    //拾取距离
    public float pickUpDistance = 0.2f;
    //拾取物体的动画
    public Animator animator;
    //是否在拾取中
    private bool _dying;

    //开始吸取的距离
    public float attachDistance = 1.0f;
    //吸取的速度
    public float attachSpeed = 10.0f;

    protected virtual void Start()
    {
        _dying = false;
    }

    public virtual void Init(GameObjectPool pool)
    {
        //拾取物体对象池
        this.pool = pool;
        // Clearing _dying lets a pooled item be collected again.
        _dying = false;
    }

    protected override void Update()
    {
        //如果在拾取中则不进行任何操作
        if (_dying) return;

        var pos = transform.position;
        //y轴位置约束
        if (pos.y < -2.2f - attachDistance)
        {
            // The height limits widen with attachDistance: with 1.0 the item stays between -3.2
            // and 1.5.
            pos.y = -2.2f - attachDistance;
        }
        else if (pos.y > 0.5f + attachDistance)
        {
            pos.y = 0.5f + attachDistance;
        }
        transform.position = pos; 
         

        //如果在attachDistance的范围内，则进行一些处理
        Vector3 v = BattleScene.Instance.hero.transform.position - transform.position;
        v.z = 0;
        float deltaPositionMagnitude = v.magnitude;
        if (deltaPositionMagnitude <= attachDistance)
        {
            Vector3 d = Vector3.Normalize(v) * attachSpeed * Time.deltaTime;
            d.z = 0;
            // If this frame's step would pass the hero, the item stays put and the distance is
            // treated as 0, so it is picked up now.
            if (d.magnitude > deltaPositionMagnitude)
            {
                deltaPositionMagnitude = 0;
            }
            else
            {
                transform.position += d;
            }
        }

        if (deltaPositionMagnitude <= pickUpDistance)
        {
            //播放拾取动画
            PickUp();
            // Setting _dying makes pickup happen only once per item.
            _dying = true;

            if (animator != null)
            {
                animator.SetBool("dying", true);
            }
            else
            {
                Destroy();
            }
        }
        //进行场景物体的基本操作：移动、旋转、翻转都放在下面脚本中进行处理
        base.Update();
    }
    
    protected virtual void PickUp()
    {
        AudioManager.PlaySound(pickUpSound);
    }

    public void Destroy()
    {
        if (pool != null)
        {
            pool.Return(this.gameObject);
        }
        else
        {
            Object.Destroy(this.gameObject);
        }
    }
}
