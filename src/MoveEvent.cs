using UnityEngine;

/// <summary>
/// Raised by a flying object each step with its position before the step and the step.
/// </summary>
public delegate void MoveEvent(Vector3 startPoint, Vector3 step);
