/*
 * Drives one reward panel's close and its hand-off to the next panel. RewardManager spawns the
 * panel and sets the manager field right after Instantiate, so that field must be set before any
 * close method runs. The plain close plays the PanelOff animation, asks the manager for the next
 * item after one second, and destroys the panel. The chest close also blocks input, and after 0.8
 * seconds either shows the next item or, when the pack is done, restores the canvases and clears
 * the item arrays. In the Treasure scene, finishing the pack also changes the chest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class RewardPanel : MonoBehaviour
{
	public RewardManager _RewardManagerScript;
	private TreasureScene _TreasureSceneScript;
	/// <summary>
	/// Set once and never cleared, so repeated clicks during the animation start only one coroutine
	/// before the panel is destroyed.
	/// </summary>
	private bool _Closing;

	// Use this for initialization
	void Awake ()
	{
		// Runs during Instantiate, so an object named Canvas must exist in every scene this panel
		// appears in; its TreasureScene component is used only in the Treasure branch.
		_TreasureSceneScript = GameObject.Find ("Canvas").GetComponent<TreasureScene> ();
	}
	
	public void ClosePanelAndChangeChest ()
	{
		if (!_Closing) {
			_Closing = true;
			//Disable interactable
			GetComponent<CanvasGroup> ().interactable = false; 
			GetComponent<Animator> ().SetBool ("PanelOff", true);
			StartCoroutine (WaitForChestAndDestroy ());
		}
	}

	public void ClosePanel ()
	{
		if (!_Closing) {
			_Closing = true;
			GetComponent<Animator> ().SetBool ("PanelOff", true);
			StartCoroutine (WaitForDestroy ());
		}
	}

	IEnumerator WaitForChestAndDestroy ()
	{
		yield return new WaitForSeconds (0.8f);

		//When all item is recieve
		if (Application.loadedLevelName == "Treasure") {//Receive items in the treasure scene
			// A non-zero amount in the next slot means the pack still has items to show; the ninth
			// item is the last slot of the pack.
			if (_RewardManagerScript._CurrentItemNumber + 1 < _RewardManagerScript._ItemAmount.Length && _RewardManagerScript._ItemAmount [_RewardManagerScript._CurrentItemNumber + 1] > 0) {
				_RewardManagerScript.CallNextItem ();
			} else {
				// The pack is finished: a new chest of the current type is set up, then the canvas
				// and arrays are reset for the next pack.
				_TreasureSceneScript.ChangeChest (_TreasureSceneScript._CurrentChestType);
				_TreasureSceneScript.ShowCanvas ();
				_RewardManagerScript.ResetItemArray ();
			}
		} else {
			if (_RewardManagerScript._CurrentItemNumber + 1 < _RewardManagerScript._ItemAmount.Length && _RewardManagerScript._ItemAmount [_RewardManagerScript._CurrentItemNumber + 1] > 0) {
				_RewardManagerScript.CallNextItem ();
			} else {
				ShowCanvas ();
				_RewardManagerScript.ResetItemArray ();
			}
		}

		yield return new WaitForSeconds (0.2f);


		//Self destroy
		Destroy (this.gameObject);
	}

	IEnumerator WaitForDestroy ()
	{
		yield return new WaitForSeconds (1f);
		// CallNextItem either shows the next pack item or, when the next slot is empty or past the
		// end, resets the item arrays.
		_RewardManagerScript.CallNextItem ();
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Main menu restores through the manager, Treasure only fades Canvas up, and any other scene
	/// also fades up the object named Result Canvas.
	/// </summary>
	public void ShowCanvas ()
	{
		if (Application.loadedLevelName == "Mainmenu") {
			_RewardManagerScript.ShowCanvas ();
		} else if (Application.loadedLevelName == "Treasure") {
			GameObject.Find ("Canvas").GetComponent<Fade> ().FadeMeUp ();
		} else {
			_RewardManagerScript.ShowCanvas ();
			GameObject.Find ("Result Canvas").GetComponent<Fade> ().FadeMeUp ();
		}

	}

	void RestartScene ()
	{
		UnityEngine.SceneManagement.Scene scene = SceneManager.GetActiveScene();
		string sceneName = scene.name;
		Application.LoadLevel (sceneName);
	}
}
