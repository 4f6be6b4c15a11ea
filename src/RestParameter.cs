/*
 * Holds the three gesture targets and a snapshot of their world-space scale, rotation and
 * position.
 */
using System;
using UnityEngine;

[Serializable]
public struct RestParameter//存储Transform二级值
{
    public Transform rotateTarget;
    public Transform moveTarget;
    public Transform zoomTarget;
    public Vector3 originalScale;
    public Vector3 originalPos;
    public Quaternion originalQuaternion;
    /// <summary>
    /// A snapshot is taken only for targets that are set. A null target leaves its stored value
    /// unchanged.
    /// </summary>
    public void GetOriginalValue()
    {
        if (null != zoomTarget)
        {
            originalScale = zoomTarget.lossyScale;
        }
        if (null != rotateTarget)
        {
            originalQuaternion = rotateTarget.rotation;
        }
        if (null != moveTarget)
        {
            originalPos = moveTarget.position;
        }
    }
}
