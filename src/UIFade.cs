using UnityEngine;

/// <summary>
/// One item of UISideSliding: eases its RectTransform toward a point on both axes while enabled.
/// </summary>
public class UIFade : MonoBehaviour {
    public float moveSpeed = 5f;
    private UIMoveData moveData;

    void Update() {
        if (moveData != null)
        {
            // Both axes: UITools.UIMoveTo moves x only, which a Top or Bottom carousel cannot use.
            moveData.trans.anchoredPosition = Vector2.Lerp(moveData.trans.anchoredPosition, moveData.direct, Time.deltaTime * moveData.moveSpeed);
        }
    }

    public void OnFade(bool fadeOut, Vector2 point) {
        moveData = new UIMoveData();
        moveData.trans = GetComponent<RectTransform>();
        moveData.direct = point;
        moveData.moveSpeed = moveSpeed;
    }

    public void OnRealseFade(Vector2 point) {
        moveData = null;
        GetComponent<RectTransform>().anchoredPosition = point;
    }
}
