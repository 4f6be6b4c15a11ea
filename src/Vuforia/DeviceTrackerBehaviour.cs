using UnityEngine;


namespace Vuforia {
    /// <summary>
    /// A MonoBehaviour that provides access to the Vuforia Device Tracker functionality.
    /// Posspose registering pose prediction algorithm, allows to configure the tracker
    /// stop and start and reset it.
    /// </summary>

    public class DeviceTrackerBehaviour : DeviceTrackerAbstractBehaviour
    {
    }
}
