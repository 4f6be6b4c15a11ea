/*
 * Base class for a gesture that drives one target transform. Subclasses do their work in
 * GestureUpdate and read the per-frame pointer delta through UpdateMouse.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class GestureOperation
{
    protected Transform targetTransform;//目标变换
    public void SetTargetTransform(Transform target)
    {
        targetTransform = target;
    }//设置target
    public abstract void GestureUpdate(); //手势刷新

    public virtual void UpdateMouse(out float input_X, out float input_Y, int greaterTouchCount, int lessTouchCount)//鼠标位置更新

    {
        input_X = 0;
        input_Y = 0;
        // Output is only non-zero on Android or iOS, and only when the touch count is between the
        // two bounds, inclusive. Otherwise both values stay 0.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount >= greaterTouchCount&& Input.touchCount<= lessTouchCount)
            {
                
                // The axes are swapped: input_X takes the vertical delta, and input_Y takes the
                // horizontal delta negated.
                input_X = Input.GetAxis("Mouse Y");
                input_Y = -Input.GetAxis("Mouse X");
                
            }

        }
    }


    
}
