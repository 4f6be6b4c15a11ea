using UnityEngine;
public class ZoomOperation : GestureOperation
{
    ZoomParamater zoomParamater;
    /// <summary>
    /// Starts at 1, the normal scale, and builds up across gestures, separate from the target's real
    /// scale. It is not clamped itself, so after overshooting maxScale the pinch must undo the
    /// excess before the scale shrinks.
    /// </summary>
    private float curScale = 1;
    public float perspectiveZoomSpeed = 0.1f;
    public float orthoZoomSpeed = 0.5f;
    public ZoomOperation(ZoomParamater zoomParamater)
    {
        this.zoomParamater = zoomParamater;
    }//构造函数
    public override void GestureUpdate()//更新
    {

        // Needs exactly two touches, both moving, at least minDist apart.
        if (Input.touchCount == 2)//避免无用操作
        {


            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    if (Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position) < zoomParamater.minDist)
                        return;
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                    // Example: fingers 400 px apart last frame and 420 now give a diff of 20, so
                    // curScale grows by 2.
                    float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
                    curScale += deltaMagnitudeDiff * perspectiveZoomSpeed;
                    float curScaleValue = Mathf.Clamp(curScale, zoomParamater.minScale, zoomParamater.maxScale);
                    Debug.Log(curScale); 
                    //给瞬时不平滑
                    targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(curScaleValue, curScaleValue, curScaleValue), Time.deltaTime * 15);

                }
                
            }


        }

    }
}
