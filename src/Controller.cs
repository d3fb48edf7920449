using UnityEngine;

/// <summary>
/// Holds the in-game control buttons ("Controller"); GameController hides them when a game ends.
/// </summary>
public class Controller : MonoBehaviour
{
    /// <summary>
    /// Shows or hides every button directly under this object.
    /// </summary>
    public void SetButtonActive(bool active)
    {
        foreach (Transform button in transform)
        {
            button.gameObject.SetActive(active);
        }
    }
}
