/*
 * Shows the player's gem and gold counts; the labels change only when UpdatePrice is called.
 */
using UnityEngine;

public class PriceIcon : MonoBehaviour {

    public UILabel goldLabel;
    public UILabel gemLabel;

	void Start () 
    {
	}
	
    public void UpdatePrice()
    {
        gemLabel.text = GameRunningData.Instance.GemSize.ToString();
        goldLabel.text = GameRunningData.Instance.GoldSize.ToString();
    }
}
