/*
 * A MonoBehaviour with no members. AppScene adds it to the ImageTargetManager object, where it
 * adds no behaviour.
 */
using UnityEngine;

public class eRecognitionUI : MonoBehaviour {
}
