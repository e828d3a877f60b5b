/*
 * Runs the settings panel. It turns sound and music on and off through AudioManager, treating any
 * volume above 0.5 as on, and activates the matching ON or OFF child. The about button is shown
 * only when PGIAPManager reports MobileType 3.
 */
using UnityEngine;

public class SetUIControler : MonoBehaviour {

	public GameObject aboutPanel;
	public GameObject aboutButton;

	public Transform SoundCtrl;
	public Transform MusicCtrl;

	public void Invoke_OpenAbout(){
		aboutPanel.SetActive(true);
	}
	public void Invoke_CloseAbout(){
		aboutPanel.SetActive(false);
	}

	public void Init_Setting(){

		gameObject.SetActive(true);
		aboutButton.SetActive(PGIAPManager.sharedInstance.MobileType == 3);
		aboutPanel.SetActive(false);

		// A volume above 0.5 shows the ON child, so 0.5 itself counts as off.
		SoundCtrl.SetChildActive(GameRunningData.Instance.soundVolume > 0.5f?"SON":"SOFF");
		MusicCtrl.SetChildActive(GameRunningData.Instance.musicVolume > 0.5f?"MON":"MOFF");
	}

	public void Invoke_Setting_Back(){
		gameObject.SetActive(false);
	}

	public void OnMusicClick(){
		// Switches between the two extremes: a volume above 0.5 becomes 0, anything else becomes
		// 1.0.
		if(GameRunningData.Instance.musicVolume > 0.5f){
			AudioManager.Instance.UpdateMusicVolume(0);
			MusicCtrl.SetChildActive("MOFF");
		}else{
			AudioManager.Instance.UpdateMusicVolume(1.0f);
			MusicCtrl.SetChildActive("MON");
		}
	}

	public void OnSoundClick(){
		// Same switch for sound: above 0.5 goes to 0, otherwise to 1.0.
		if(GameRunningData.Instance.soundVolume > 0.5f){
			AudioManager.Instance.UpdateSoundVolum(0);
			SoundCtrl.SetChildActive("SOFF");
		}else{
			AudioManager.Instance.UpdateSoundVolum(1.0f);
			SoundCtrl.SetChildActive("SON");
		}
	}
}
