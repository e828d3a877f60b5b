/*
 * Shows a loading screen that is kept hidden at x 10000, with a random tip picked in Awake.
 * ApplicationLoadLevel moves it to the origin. For a non-empty level name it also clears the pool,
 * resets Time.timeScale to 1 and starts an async load; an empty name only shows the screen.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    private static Loading m_pIns;
    public UILabel TipsLabel;

    public static Loading Instance
    {
        get
        {
            return m_pIns;
        }
    }

    void Awake()
    {
        m_pIns = this;
        this.transform.localPosition = new Vector3(10000, 0, 0);
        TipsLabel.text = GlobalText.TipsText[Random.Range(0, GlobalText.TipsText.Length)];
        this.gameObject.SetActive(false);
    }

    public void ApplicationLoadLevel(string levelName)
    {
        this.gameObject.SetActive(true);
        this.transform.localPosition = Vector3.zero;
        if (!string.IsNullOrEmpty(levelName))
        {
            PoolManager.Instance.Clear();
            Time.timeScale = 1;
            Application.LoadLevelAsync(levelName);
        }
    }
}
