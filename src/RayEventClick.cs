/*
 * Turns a left click or a tap into calls on the object under the pointer. It casts a ray from the
 * main camera through the pointer position and calls each of the three handler components found on
 * the hit object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RayEventClick : MonoBehaviour
{
    private Ray ray;//射线
    private RaycastHit hit;//射线碰撞信息
    List<UILookatMainCamera> uiLookatMainCameras = new List<UILookatMainCamera>();
    private void Start()
    {
        uiLookatMainCameras.AddRange(FindObjectsOfType<UILookatMainCamera>());
    }
    private void Update()
    {
        // Runs once on the frame the button goes down, so one press fires the events once.
        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            //创建一条射线，射线的起点是摄像机
            if (Physics.Raycast(ray, out hit))
            {
                // More than one handler can sit on the same object. Each one present is called, in
                // this order.
                UILookatMainCamera ui = hit.transform.GetComponent<UILookatMainCamera>();
                if (null != ui) ui.UIEventInvok();
                //通过点击调用事件
                PlayVideoEvent playVideo = hit.transform.GetComponent<PlayVideoEvent>();
                if (playVideo != null) playVideo.VideoPlayer();
                CloseVideo closeVideo = hit.transform.GetComponent<CloseVideo>();
                if (closeVideo != null) closeVideo.CloseVideos();
            }
        }
    }
}
