/*
 * Forwards pointer events on a UI element to a FullVideoCtrl: pressing or hovering sets its
 * onUserCtrl flag, and leaving clears the flag and then calls OnSliderChanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIClick : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler {
    public FullVideoCtrl fvc;
    public void OnPointerDown(PointerEventData eventData)
    {
        fvc.onUserCtrl = true;
       
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        fvc.onUserCtrl = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        fvc.onUserCtrl = false;
        fvc.OnSliderChanged();
        Debug.Log("Exit");
    }
}
