//StrafeDirection.cs
//Different values for strafing input
using UnityEngine;
/// <summary>
/// Left is zero and therefore the default for an unset field.
/// </summary>
[System.Serializable]
public enum StrafeDirection {
	Strafe_Left,
	Strafe_Right
}
