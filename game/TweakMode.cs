//TweakMode.cs
//The two types of features (basic and complex)
using UnityEngine;

/// <summary>
/// Basic is zero, the default; append modes to keep saved numbers.
/// </summary>
[System.Serializable]
public enum TweakMode{
	Basic,
	Complex,
}
