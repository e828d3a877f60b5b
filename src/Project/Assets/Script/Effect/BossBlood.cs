/*
 * Shows the boss health bar's parent and starts the boss music. UpdateLifeBar scales the bar from
 * a full width of 431 and sets the hero's NotReduceAmmoFlag while life is above half.
 */
using UnityEngine;

public class BossBlood : MonoBehaviour {
    int baseSize = 431;


    //  显示Boss血条
    public void ShowBossBlood()
    {
        this.transform.parent.gameObject.SetActive(true);
        AudioManager.Instance.PlayMusic(AudioManager.BossFilePath);
    }


    //更新血量条
    public void UpdateLifeBar(float lifeScale)
    {
        GetComponent<UI2DSprite>().width = (int)(baseSize * lifeScale);

        BattleScene.Instance.hero.NotReduceAmmoFlag = lifeScale > 0.5F ? true : false;
    }
}
