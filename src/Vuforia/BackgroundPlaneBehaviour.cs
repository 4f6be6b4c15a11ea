using UnityEngine;
using UnityEngine.Serialization;

namespace Vuforia {
    /// <summary>
    /// A MonoBehaviour that renders the video background when Vuforia is playing in Unity.
    /// This component must be attached to the VuforiaBehaviour prefab.
    /// There can only be one BackgroundPlaneBehaviour in a Unity Scene.
    /// </summary>
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {
    }
}
