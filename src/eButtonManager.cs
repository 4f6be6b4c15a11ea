using UnityEngine;

/// <summary>
/// On a target's uiRoot: its buttons start hidden at size zero and grow to their own scale when the
/// menu opens.
/// </summary>
public class eButtonManager : MonoBehaviour {
    public bool showUI = true;

    void Start() {
        eButtonAnimation[] buttons = GetComponentsInChildren<eButtonAnimation>(true);
        foreach (eButtonAnimation b in buttons)
        {
            b.InitButtonAnimation(Vector3.zero, b.transform.localScale, 10f);
        }
    }

    public void OnMenu(bool open) {
        eButtonAnimation[] buttons = GetComponentsInChildren<eButtonAnimation>(true);
        foreach (eButtonAnimation b in buttons)
        {
            b.Play(open);
        }
    }
}
