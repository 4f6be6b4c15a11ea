using UnityEngine;
using UnityEngine.Serialization;

namespace Vuforia
{
	/// <summary>
	/// A MonoBehaviour that provides access to the Vuforia CloudReco functionality.
	/// It gives access to the TargetFinder and allows the developer to register different
	/// callbacks.
	/// It also allows to configure different parameters of CloudReco. For example
	/// the Automode.
	/// </summary>
	public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
	{
		
	}
}
