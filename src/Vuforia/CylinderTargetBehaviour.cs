using UnityEngine;
using UnityEngine.Serialization;

namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour that implements cylindrical image target tracking.
    /// </summary>
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
