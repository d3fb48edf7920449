/*
 * Serializable dialogue data in three arrays; sentences are edited as multi-line text areas.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
	public string[] _CharacterName;

	[TextArea (3, 10)]
	public string[] _Sentences;

	public int[] _ChracterLine;
}
