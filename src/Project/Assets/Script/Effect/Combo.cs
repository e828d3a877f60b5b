/*
 * Counts consecutive hits: AddCombo increments the counter, shows the popup from the third hit on
 * and plays milestone sounds. OnComboTweenFinish hides the background and resets the count to 0.
 */
using UnityEngine;

//COMBO特效
public class Combo : MonoBehaviour {
    public GameObject Bg;
    public UILabel Number;
    public UILabel AddGold;

    public int _comboCounter;
  
    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
        _comboCounter = 0;
    }

    public void OnComboTweenFinish()
    {
        Bg.SetActive(false);
        _comboCounter = 0;
    }


    //添加 
    public void AddCombo()
    {
        _comboCounter++;
        if (_comboCounter >= 3)//小于则没有表现
        {
            ShowCombo();
            if (_comboCounter >= 10)
            {
                if (_comboCounter <= 50)
                {
                    // Sounds play at 10, 20, 30, 40 and 50 using index count/10 (1 to 5); past 50,
                    // index 5 plays only on every 50th hit, e.g. 100 and 150.
                    if (_comboCounter % 10 == 0)
                    {
                        int index = Mathf.Clamp(_comboCounter / 10 , 0 , 5);
                        AudioManager.PlaySound(AudioManager.ComboFilePath[index], 0.1F);
                    }
                }
                else
                {
                    if (_comboCounter % 50 == 0)
                    {
                        AudioManager.PlaySound(AudioManager.ComboFilePath[5], 0.1F);
                    }
                }
            }
        }
    }

    void ShowCombo()
    {
        Bg.SetActive(true);
        Number.text = _comboCounter.ToString();
        // The factor grows 0.05 per hit and is clamped at 1 from 20 hits. For example 10 hits
        // gives 0.5, so the number tints toward red and the scale tween targets 1.5.
        float factor = Mathf.Lerp(0f, 1f, _comboCounter * 0.05f);
        Number.color = new Color(1.0f, 1.0f - factor, 1.0f - factor);
        gameObject.SetActive(true);
        TweenScale tweenS = Number.GetComponent<TweenScale>();
        tweenS.to =  Vector3.one * (factor+1.0f);
        tweenS.ResetToBeginning();
        tweenS.PlayForward();
    }

}
