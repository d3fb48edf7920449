using UnityEngine;

// Definition of the possible types of swipes
public enum SwipeDirection {
	None = 0,
	/// <summary>
	/// Center is 5, which equals Left | Up, so it cannot be told apart from those two combined if
	/// the values are treated as flags.
	/// </summary>
	Center = 5,
	Left = 1,
	Right = 2,
	Up = 4,
	Down = 8,

}
