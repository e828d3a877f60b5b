/*
 * Shows a "go" indicator for two seconds with a sound, then hides it again.
 */
using UnityEngine;




public class BattleGo : MonoBehaviour {

    //动画特效的半自动播放

    private float coolDownTime;

    private float coolDownTimeTemp;



    void Start() {

        gameObject.SetActive(false);

    }



    public void ShowGo() {

        // Calls made while it is already visible change nothing, so the sound and the timer do not
        // restart.
        if (gameObject.activeSelf) {

            return;

        }

        gameObject.SetActive(true);

        AudioManager.PlaySound(AudioManager.GoFilePath, 0.1f);

        coolDownTime = 2f;

        coolDownTimeTemp = coolDownTime;

    }



    /// <summary>
    /// Update runs only while the GameObject is active, so the countdown ends by deactivating the
    /// object itself.
    /// </summary>
    void Update() {

        if (coolDownTimeTemp > 0f) {

            coolDownTimeTemp -= Time.deltaTime;

        } else {

            gameObject.SetActive(false);

        }

    }

}
