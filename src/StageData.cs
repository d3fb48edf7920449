/*
 * Saves a nonzero _StageNumber to PlayerPrefs as PlayingStage on Awake.
 */
using UnityEngine;

public class StageData: MonoBehaviour 
{
	[SerializeField] public int _StageNumber;

	void Awake()
	{
		if (_StageNumber != 0)
		{
			PlayerPrefs.SetInt ("PlayingStage", _StageNumber);
		}
	}
}
