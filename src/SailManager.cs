/*
 * On wake, reads the PlayingStage pref and uses it as an index into the sail materials to pick one
 * colour. It then walks each child whose name contains Enemy Ship. Under each one, up-sail objects
 * are hidden, and sail meshes are recoloured either directly or one level inside rigging or mast
 * objects. The stage value must be a valid index into the array.
 */
using UnityEngine;

public class SailManager : MonoBehaviour
{
	[SerializeField] private Material[] _SailColor;
	private GameObject _Target;
	private Material _TargetColor;

	private int _PlayingStage;

	void Awake ()
	{
		_PlayingStage = PlayerPrefs.GetInt ("PlayingStage");
		CalculateSailColor ();
		AssignMast ();
	}

	void CalculateSailColor ()
	{
		// A null slot leaves the target material unset; a stage outside the array's range throws.
		if (_SailColor [_PlayingStage] != null) {
			_TargetColor = _SailColor [_PlayingStage];
		}
	}

	void AssignMast ()
	{
		foreach (Transform child in transform) {
			if (child.name.Contains ("Enemy Ship")) {
				Debug.Log ("Found Enemy Ship object");
				foreach (Transform child2 in child) {
					//Disable object
					if (child2.name.Contains ("Sails_Up") || child2.name.Contains ("SailUp")) {
						child2.gameObject.SetActive (false);
					}
					//Look inside object
					else if (child2.name.Contains ("SailRigging") || child2.name.Contains ("Mast")) {
						Debug.Log ("Found SailRigging/Mast object");
						foreach (Transform child3 in child2) {
							if (child3.name.Contains ("Sails")) {
								Debug.Log ("Found Sail object");
								ChangeMaterial (child3.gameObject, _TargetColor);
							}
						}
					}
					//Change material
					else if (child2.name.Contains ("Sails")) {
						ChangeMaterial (child2.gameObject, _TargetColor);
					}
				}
			}

		}
	}

	void ChangeMaterial (GameObject parent, Material newMat)
	{
		MeshRenderer[] meshs = parent.GetComponentsInChildren<MeshRenderer> ();
		foreach (MeshRenderer mesh in meshs) {
			// The new array keeps the renderer's material count, and the first slot takes the
			// chosen sail material.
			Material[] newMatArray = new Material[mesh.materials.Length];
			newMatArray [0] = newMat;
			mesh.materials = newMatArray;
		}
	}
}
