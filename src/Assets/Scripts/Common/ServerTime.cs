/*
 * Keeps one persistent component that fetches the current time over HTTP and serves a clock that
 * runs on from that value using local elapsed time. Awake keeps the first instance, survives scene
 * loads and starts RequestServerTime. Each attempt waits up to waitTime seconds, polling every
 * yieldWait seconds, and restarts itself on failure while requestTimes is above zero. On success
 * it stores the text in GameRunningData.Instance.m_ServerTime and notes DateTime.Now in localTime,
 * and GetTime adds the time since then. OnApplicationPause clears syncTimeFlag so the time has to
 * be fetched again after a resume.
 */
using UnityEngine;

using System;



using System.Security.Cryptography;

using System.Collections;

using System.Collections.Generic;





public class ServerTime : MonoBehaviour

{



    //获取时间成功事件

    public static event Action<string> OnGetServerTimeSuccess;

    //获取时间失败时间

    public static event Action<string> OnGetServerTimeFailed;





    /// <summary>
    /// Set in Awake by the first instance to wake; later instances destroy their GameObject instead
    /// of replacing it.
    /// </summary>
    public static ServerTime m_pIns = null;

    /// <summary>
    /// True once a time string has been received. RequestServerTime returns at once while it is
    /// set, and GetTime only adds elapsed local time when it is set.
    /// </summary>
    private bool syncTimeFlag = false;

    private DateTime localTime;

    private float waitTime = 20;

    private float yieldWait = 0.5f;

    private string dateString = string.Empty;

    /// <summary>
    /// Retries left after a failed attempt. With 2, a single start can make at most three requests
    /// in total.
    /// </summary>
    private int requestTimes = 2;



    void Awake() {

        //个体存在判断，防止重复创建ServerTime实例

        if (m_pIns != null && m_pIns != this)

        {

            //销毁多余的组件

            GameObject.Destroy(this.gameObject);

        }

        else

        {

            m_pIns = this;

        }

        //跳场景的时候不删除组件

        GameObject.DontDestroyOnLoad(this);



        requestTimes = 2;

        syncTimeFlag = false;

        StartCoroutine(RequestServerTime());

    }



    /// <summary>

    /// 联网请求时间服务器获取当前时间,

    /// www协同使用，20秒如果没有收到时间返回则重新请求，最多再请求2次

    /// </summary>

    /// <returns>IEnumerator</returns>

    public IEnumerator RequestServerTime()

    {

        if (syncTimeFlag)

        {

            yield break;

        }



        //优点：北京时间，访问非常快，时间精确到秒

        //缺点：服务器到期后失效

        string url = Environment.GetEnvironmentVariable("SERVER_TIME_URL") ?? "http://203.0.113.10/plugin/servertime.php";



        WWW wwwPost = new WWW(url);



        //等待wwwPost连接

        float stop = Time.time + waitTime;

        // Ends as soon as the request finishes or waitTime seconds of Time.time have passed,
        // whichever comes first.
        while (!wwwPost.isDone && stop > Time.time)

        {

            yield return new WaitForSeconds(yieldWait);

        }



        // Any of three outcomes leaves dateString empty: not finished in time, an error reported,
        // or a body that does not start with "DATE:". Only the text after that prefix is kept.
        if (!wwwPost.isDone)

        {

            dateString = string.Empty;

        }

        else if (wwwPost.error != null)

        {

            dateString = string.Empty;

        }

        else

        {

            if (wwwPost.text.StartsWith("DATE:"))

            {

                dateString = wwwPost.text.Replace("DATE:", string.Empty);

            }

            else

            {

                dateString = string.Empty;

            }

        }



        Debug.Log("Get Server Time:" + dateString);



        if (string.IsNullOrEmpty(dateString))

        {

            //如果没有获取到时间则根据情况尝试再次的请求，默认尝试2次

            if (requestTimes > 0)

            {

                // Each retry is a new coroutine started from this one, and the count falls 2, 1,
                // 0, so a first failure is followed by at most two more attempts.
                requestTimes--;

                StartCoroutine(RequestServerTime());

            }

        }

        else

        {

            //解请求服务器时间方法中的线程锁

            syncTimeFlag = true;



            //登录时请求，保存服务器时间（用于防止切换程序调查设备系统时间作弊）

            GameRunningData.Instance.m_ServerTime = dateString;



            //保存请求时的本地时间，便于差值计算

            localTime = DateTime.Now;

        }

    }

    /// <summary>

    /// 获取当前时间

    /// </summary>

    /// <returns></returns>

    public DateTime GetTime()

    {

        // A default DateTime is the fallback if parsing fails in the synced branch.
        DateTime dt = new DateTime();



        if (syncTimeFlag)

        {

            //如果从服务器获取了标准时间，本地时间需要从伺服器开始计算

            DateTime.TryParse(GameRunningData.Instance.m_ServerTime, out dt);

            // Example: a stored server time of 10:00:00, read 90 seconds after localTime was
            // taken, returns 10:01:30.
            TimeSpan ts = DateTime.Now - localTime;

            dt = dt + ts;

        }

        else

        {

            //如果没有获取到时间，则直接返回上次保存的服务器时间，没有保存过则返回本地时间

            if (!DateTime.TryParse(GameRunningData.Instance.m_ServerTime, out dt))

            {

                dt = DateTime.Now;

            }

        }



        Debug.Log(dt);



        return dt;

    }



    void OnApplicationPause(bool pause)

    {

        //保存上一次切换时间戳

        localTime = DateTime.Now;



        if (pause)

        {

            //暂停、切换到其它程序后，需要重新获取时间，防止玩家切出程序修改系统时间

            syncTimeFlag = false;

        }

        else

        {

            //回到游戏后，刷新时间,因为是直接回到游戏，无等待，防止缺省值尝试2次，后果是需要请求4次，情况频率太低不处理了

            syncTimeFlag = false;

            requestTimes = 2;

            StartCoroutine(RequestServerTime());

        }



    }

}
