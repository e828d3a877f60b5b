/*
 * Boss-stage warning overlay that pauses the game while it plays. Start parks it off-screen in
 * boss scenes and disables it otherwise. WarningStart shows it, starts its animator and sets time
 * scale to 0; WarningFinish hides it and restores the saved scale.
 */
using UnityEngine;

public class Warning : MonoBehaviour
{
    public bool Flag = false;
    float timeBefore = 0;
    void Start()
    {
        bool bossSceneFlag = false;
        foreach (var obj in BattleScene.Instance.quest.objectives)
        {
            if (obj is QuestObjective_Boss)
            {
                bossSceneFlag = true;
            }
        }
       
        transform.GetComponent<Animator>().enabled = false;
        if (bossSceneFlag)
        {
            gameObject.SetActive(true);
            transform.localPosition = new Vector3(10000, 0, 0);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void WarningStart()
    {
        // Flag is never reset here, so the warning plays at most once per instance.
        if (Flag)
        {
            return;
        }
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        AudioManager.PlaySound(AudioManager.warningFilePath, 0.1f);
        transform.GetComponent<Animator>().enabled = true;
        Flag = true;
        timeBefore = Time.timeScale;
        Time.timeScale = 0;
    }

    public void WarningFinish()
    {
        transform.localPosition = new Vector3(10000, 0, 0);
        gameObject.SetActive(false);
        // timeBefore is only set by WarningStart; called before it, this leaves time scale at 0.
        Time.timeScale = timeBefore;
    }
}
