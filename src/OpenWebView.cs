/*
 * A MonoBehaviour with no members: it can be attached and found by type but adds no behaviour.
 * AppScene does not create it.
 */
using UnityEngine;

public class OpenWebView : MonoBehaviour {
}
