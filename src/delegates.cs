using UnityEngine;

/// <summary>
/// Delegate with no arguments
/// </summary>
public delegate void NoArgumentDelegate();
