/*
 * Names three gesture kinds, each with a serializable settings struct giving its scale limits or
 * step size.
 */
using UnityEngine;

public enum GestureType
{
    ZOOM,
    MOVE,
    ROTATE
}

[System.Serializable]
public struct ZoomParamater
{
    public float minScale;
    public float maxScale;
    /// <summary>
    /// Internal, so Unity neither serializes this field nor shows it in the Inspector, unlike the
    /// public limits.
    /// </summary>
    internal float minDist;
}

[System.Serializable]
public struct MoveParameter
{
    public float moveUnit;
    internal float minDist;
}

[System.Serializable]
public struct RotateParameter
{
    public float rotateUnit;
}
