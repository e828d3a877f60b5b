/*
 * Shows or hides the exit prompt by toggling its GameObject; confirming calls PGIAPManager's Exit.
 */
using UnityEngine;

public class ExitUIControler : MonoBehaviour {

    public void Open_Exit()
    {
        gameObject.SetActive(true);
    }
    public void Invoke_Exit_Back()
    {
        gameObject.SetActive(false);
    }
    public void Exit()
    {
        PGIAPManager.sharedInstance.Exit();
    }
}
