/*
 * Switches the menu scene between named UI panels by playing their on and off animations, and
 * hands scene changes to an async loader behind a loading panel. Awake picks the first panel from
 * Campaign._StageUnlock. ChangePanel turns off the panel named in _CurrentPanelName before turning
 * on the new one, then refreshes the ship preview, the back and setting buttons and the camera
 * view for it. The Escape key is routed through _AskForExit and _CurrentPanelName to the exit
 * dialog, its cancel, or BackButtonOnClick. Panels and buttons are looked up by GameObject name on
 * each call, so scene object names must match these strings exactly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Globalization;

public class UI : MonoBehaviour {
	#region Variables
	/// <summary>
	/// Prefab cloned by ChangeScene; the clone is kept in _LoadingPanelTemp so LoadNewScene can
	/// drive its Animator.
	/// </summary>
	[SerializeField]
	private GameObject		_LoadingPanel;
	[SerializeField]
	private GameObject 		_MainCamera;
	[SerializeField]
	private GameObject		_3DMenuButtonGroup;
	[SerializeField]
	private GameObject      _ExitPanel;

	/// <summary>
	/// Name of the panel now shown. ChangePanel plays PanelOff on it first, so it must name a
	/// findable object before the first ChangePanel call, which is why Awake sets it beforehand.
	/// </summary>
	public string	_CurrentPanelName;
	/// <summary>
	/// Store sub-panel now shown; ChangeStorePanel swaps it, and BackButtonOnClick turns it off
	/// when leaving "Store Panel".
	/// </summary>
	private string	_CurrentStorePanelName;
	/// <summary>
	/// The one store button kept non-interactable; ChangeCurrentActiveButton re-enables it before
	/// disabling the next one.
	/// </summary>
	private string	_CurrentActiveButtonName;
	private GameObject      _LoadingPanelTemp;
	/// <summary>
	/// Advanced by each ChangePanel call and wraps after 6: 5 becomes 6, then 6 becomes 0.
	/// </summary>
	private int				_CurrentBGM;

	/// <summary>
	/// True while the exit dialog is up, so Escape cancels the dialog instead of navigating.
	/// </summary>
	private bool			_AskForExit;
	/// <summary>
	/// Set by the first ChangeScene call and not cleared here, so later calls on this object are
	/// ignored while a load is under way.
	/// </summary>
	private bool			_OnSceneChanging;

    #endregion

    /// <summary>
    /// Both branches store the same starting names. With no stage unlocked the main menu panel
    /// opens; otherwise the campaign panel opens straight away and its Campaign component starts
    /// loading player data.
    /// </summary>
    void Awake () { 
        if (Application.loadedLevelName == "Mainmenu") {
			if(Campaign._StageUnlock == 0){
            	_CurrentPanelName 			= "Mainmenu Panel";
            	_CurrentStorePanelName 		= "Treasure market Panel";
            	_CurrentActiveButtonName 	= "Treasure market Button";

            	StartCoroutine(StartTimeLine());

				ChangePanel(_CurrentPanelName);
				ChangeCurrentActiveButton(_CurrentActiveButtonName);
			}
			else{
                _CurrentPanelName       = "Mainmenu Panel";
                _CurrentStorePanelName  = "Treasure market Panel";
                _CurrentActiveButtonName    = "Treasure market Button";

                StartCoroutine(StartTimeLine());

               	// ChangePanel first turns off _CurrentPanelName, which is "Mainmenu Panel" here,
               	// so the 3D menu is switched off as the campaign panel comes on.
               	ChangePanel("Campaign Panel");
               	GameObject.Find ("Campaign Panel").GetComponent<Campaign> ().StartLoadPlayerData ();
				ChangeCurrentActiveButton(_CurrentActiveButtonName);
			}
		} 

		else if (Application.loadedLevelName == "Treasure") {
			// The Treasure scene has no panel switching, so the back button is shown and the
			// setting button hidden from the start.
			GameObject.Find ("Back Button").GetComponent<Fade> ().FadeMeUp ();
			GameObject.Find ("Setting Button").GetComponent<Fade> ().FadeMeDown ();
		}
		
	}

	/// <summary>
	/// Runs after every Awake in the scene has finished, so the day check sees the panel state
	/// Awake set up.
	/// </summary>
	void Start (){
		CheckFirstTimeOfDay ();
	}

	void Update () {
		// Escape order: on the main menu with no dialog it opens the exit dialog; with the dialog
		// open it cancels it; on any other panel it acts as the back button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (_CurrentPanelName == "Mainmenu Panel" && _AskForExit == false) {
				CallExitPanel ();
			} else if (_AskForExit) {
				OnCancelExit ();
			} else {
				BackButtonOnClick ();
			}
		}
	}

	/// <summary>
	/// Hides and locks the top and main panels at once, then fades them in after one second.
	/// WaitForSeconds runs on scaled time, so a timeScale of 0 would hold the panels hidden.
	/// </summary>
	IEnumerator StartTimeLine(){
		//Disable UI element
		GameObject.Find ("Top Panel").GetComponent<CanvasGroup> ().alpha = 0;
		GameObject.Find ("Top Panel").GetComponent<CanvasGroup> ().interactable = false; 

		GameObject.Find ("Main Panel").GetComponent<CanvasGroup> ().alpha = 0;
		GameObject.Find ("Main Panel").GetComponent<CanvasGroup> ().interactable = false; 
		yield return new WaitForSeconds(1);

		//Fade-in UI
		GameObject.Find ("Main Panel").GetComponent<Fade>().FadeMeUp();
		GameObject.Find ("Top Panel").GetComponent<Fade>().FadeMeUp();
		
	}
	
	#region For Menu UI
	/// <summary>
	/// The back button shows on every panel except the main menu, where the setting button takes
	/// its place.
	/// </summary>
	private void UpdateBackButtonInteractable(){
		if (_CurrentPanelName == "Mainmenu Panel") {
			GameObject.Find ("Back Button").GetComponent<Fade> ().FadeMeDown ();
			GameObject.Find ("Setting Button").GetComponent<Fade> ().FadeMeUp ();
		} else {
			GameObject.Find ("Back Button").GetComponent<Fade> ().FadeMeUp ();
			GameObject.Find ("Setting Button").GetComponent<Fade> ().FadeMeDown ();
		}
	}

	/// <summary>
	/// Turning off this CanvasGroup's interactable flag stops further clicks on the menu while the
	/// new scene loads.
	/// </summary>
	public void ChangeScene(string _SceneName){
		if (_OnSceneChanging == false) {
			_OnSceneChanging = true;
			this.GetComponent<CanvasGroup> ().interactable = false;
			_LoadingPanelTemp = Instantiate(_LoadingPanel);
			StartCoroutine (LoadNewScene (_SceneName));
		}

	}

	IEnumerator LoadNewScene(string _SceneName){
        // Reset to 1 so the scaled-time wait below still ends if the scene was left paused at 0.
        Time.timeScale = 1;

        yield return new WaitForSeconds (1);
		
		AsyncOperation async = Application.LoadLevelAsync (_SceneName);
		while (!async.isDone) {
			// From 0.8 progress onward, LoadingFinished is set on the loading panel's Animator
			// each frame until the load reports done.
			if(async.progress >= 0.8){
				_LoadingPanelTemp.GetComponent<Animator>().SetBool ("LoadingFinished", true);
			}
			
			yield return null;
		}
	}


    #region Changing UI
    /// <summary>
    /// Order matters: the old panel goes off, the new one comes on, and the name is recorded before
    /// the ship preview, the back button and the camera view are updated, because all three read
    /// _CurrentPanelName.
    /// </summary>
    public void ChangePanel(string _GameObjectName){
		PanelOff (_CurrentPanelName);
		PanelOn  (_GameObjectName);
		_CurrentPanelName = _GameObjectName;

		UpdateShipAndLevelUpEffect();
		UpdateBackButtonInteractable ();


		_MainCamera.GetComponent<MainmenuCamera> ().ChangeView (_CurrentPanelName);

		if(_CurrentBGM < 6){
			_CurrentBGM++; 
		} else {
			_CurrentBGM = 0;
		}

	}

	/// <summary>
	/// The ship in use is loaded with true only while the shipyard panel is current, and with false
	/// for any other panel.
	/// </summary>
	private void UpdateShipAndLevelUpEffect(){
		if (_CurrentPanelName == "Shipyard Panel") {
			GameObject.Find ("Parent Ship").GetComponent<Shipyard> ().LoadShipInUse (true);
		} else {
			GameObject.Find ("Parent Ship").GetComponent<Shipyard> ().LoadShipInUse (false);
		}
	}		

	/// <summary>
	/// Only works in the Mainmenu scene. Gold and Diamond market panels use the Exchange clip pair,
	/// while other store panels use plain PanelOn and PanelOff.
	/// </summary>
	public void ChangeStorePanel(string _GameObjectName){
		if (Application.loadedLevelName == "Mainmenu") {
			if (_CurrentStorePanelName == "Gold market Panel" || _CurrentStorePanelName == "Diamond market Panel") { 
				GameObject.Find (_CurrentStorePanelName).GetComponent<Animation> ().Play ("PanelOff(Exchange)");
			} else {
				PanelOff (_CurrentStorePanelName);
			}

			if (_GameObjectName == "Gold market Panel" || _GameObjectName == "Diamond market Panel") { 
				GameObject.Find (_GameObjectName).GetComponent<Animation> ().Play ("PanelOn(Exchange)");
			} else {
				PanelOn (_GameObjectName);
			}

			_CurrentStorePanelName = _GameObjectName;


		}
	
	}
	
	/// <summary>
	/// Runs only while "Category market Panel" can be found. Passing the current button's name
	/// re-enables it and then disables it again, so it stays disabled.
	/// </summary>
	public void ChangeCurrentActiveButton(string _GameObjectName) {
        if (GameObject.Find("Category market Panel"))
        {
            EnableButton(_CurrentActiveButtonName);
            DisableButton(_GameObjectName);
            _CurrentActiveButtonName = _GameObjectName;
        }
    }

	/// <summary>
	/// Showing the main menu also brings in the 3D button group; PanelOff mirrors this.
	/// </summary>
	public void PanelOn(string _GameObjectName){
		if (_GameObjectName == "Gold market Panel" || _GameObjectName == "Diamond market Panel") { 
			GameObject.Find (_GameObjectName).GetComponent<Animation> ().Play ("PanelOn(Exchange)");
		} else {
			GameObject.Find (_GameObjectName).GetComponent<Animation> ().Play ("PanelOn");
		}

		if (_GameObjectName == "Mainmenu Panel") {
			Set3DMenu (true);
		}


	}
	public void PanelOff(string _GameObjectName){
		if (_GameObjectName == "Gold market Panel" || _GameObjectName == "Diamond market Panel") { 
			GameObject.Find (_GameObjectName).GetComponent<Animation> ().Play ("PanelOff(Exchange)");
		} else {
			GameObject.Find (_GameObjectName).GetComponent<Animation> ().Play ("PanelOff");
		}

		if (_GameObjectName == "Mainmenu Panel") {
			Set3DMenu (false);
		}
	}

	private void Set3DMenu(bool on){
		if (on) {
			_3DMenuButtonGroup.GetComponent<Animation> ().Play ("3DPanelOn");
		} else {
			_3DMenuButtonGroup.GetComponent<Animation> ().Play ("3DPanelOff");
		}
	}

	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so the name must match an
	/// active button.
	/// </summary>
	private void EnableButton(string _GameObjectName){
		GameObject.Find (_GameObjectName).GetComponent<Button> ().interactable = true;
	}
	private void DisableButton(string _GameObjectName){
		GameObject.Find (_GameObjectName).GetComponent<Button> ().interactable = false;
	}
	#endregion


	/// <summary>
	/// On the campaign panel an open stage info or wanted info panel (detected by its interactable
	/// CanvasGroup) is closed first, and only when neither is open does it return to the main menu.
	/// From other panels the store sub-panel is closed if needed, the main menu is shown and
	/// UINavigator re-runs its hints. In the Treasure scene it loads Mainmenu.
	/// </summary>
	public void BackButtonOnClick(){
		if (Application.loadedLevelName == "Mainmenu") {
            if (_CurrentPanelName == "Campaign Panel")
            {
                if (GameObject.Find("Stage Info Panel").GetComponent<CanvasGroup>().interactable)
                {
                    GameObject.Find("Stage Info Panel").GetComponent<StageInfoPanel>().CloseButtonOnClick();
                }
                else if (GameObject.Find("Wanted Info Panel").GetComponent<CanvasGroup>().interactable)
                {
                    GameObject.Find("Wanted Info Panel").GetComponent<WantedInfoPanel>().CloseButtonOnClick();
                }
                else
                {
                    ChangePanel("Mainmenu Panel");
                }
            }else{
				if (_CurrentPanelName == "Store Panel") {
					PanelOff (_CurrentStorePanelName);
				}
                ChangePanel("Mainmenu Panel");
                this.GetComponent<UINavigator>().CheckAll();
            }
		} else if(Application.loadedLevelName == "Treasure") {
			ChangeScene ("Mainmenu");
		}
	}

	private void CheckShipyard3DUIOn(){
		if (_CurrentPanelName == "Shipyard Panel") {
			GameObject.Find ("Shipyard 3D UI Camera").GetComponent<Camera> ().orthographicSize = 225;
		} else {
			GameObject.Find ("Shipyard 3D UI Camera").GetComponent<Camera> ().orthographicSize = 1;
		}
	}

	#region Exit Panel
	/// <summary>
	/// Sets the flag before fading in, so the next Escape press goes to OnCancelExit.
	/// </summary>
	private void CallExitPanel(){
			_AskForExit = true;
			_ExitPanel.GetComponent<Fade> ().FadeMeUp ();
	}

	public void OnExitConfirm(){
		Application.Quit ();
	}

	public void OnCancelExit(){
			_AskForExit = false;
			_ExitPanel.GetComponent<Fade> ().FadeMeDown ();
	}

	#endregion


	/// <summary>
	/// Compares calendar dates only, so a play at 23:59 and a check at 00:01 the next day give a
	/// diff of 1. Abs makes a saved date in the future count the same way.
	/// </summary>
	private void CheckFirstTimeOfDay(){

		if (Application.loadedLevelName == "Mainmenu"){ 
			DateTime playDay = Convert.ToDateTime (PlayerPrefs.GetString ("PlayDate"), CultureInfo.InvariantCulture);
			DateTime thisDay = System.DateTime.Now;
			int diff = Mathf.Abs ((thisDay.Date - playDay.Date).Days);

			if (diff >= 1) {
			}
		}
	}

	#endregion

    // ALERT PANEL
    public void CallAlertPanel(string headText, string descriptionText)
    {
        // Fades the alert panel with FadeMeUptoDown(2), then writes the head and description texts
        // into objects found by name.
        GameObject.Find("Alert Panel").GetComponent<Fade>().FadeMeUptoDown(2);
        GameObject.Find("Alert Head Text").GetComponent<Text>().text = headText;
        GameObject.Find("Alert Description Text").GetComponent<Text>().text = descriptionText;
    }
}
