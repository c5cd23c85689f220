/// <summary>
/// Enumerator that is being used to identify direction of the swipe
/// </summary>
using UnityEngine;
[System.Serializable]
public enum SwipeDirection {
	/// <summary>
	/// Null comes first so a default or unset value means no swipe.
	/// </summary>
	Null,
	Duck,
	Jump,
	Right,
	Left
}
