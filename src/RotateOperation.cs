/*
 * Turns the target about its own Y axis with a one-finger horizontal drag.
 */
using UnityEngine;
public class RotateOperation : GestureOperation
{
    private RotateParameter rotateParameter;
    float input_X;
    float input_Y;
    public RotateOperation(RotateParameter rotateParameter)
    {
        this.rotateParameter = rotateParameter;

    }
    public override void UpdateMouse(out float input_X, out float input_Y, int greaterTouchCount, int lessTouchCount)
    {
        base.UpdateMouse(out input_X, out input_Y, greaterTouchCount, lessTouchCount);

    }

    public override void GestureUpdate()//更新
    {
        
        // Exactly one touch, and only on frames where it moved.
        if (Input.touchCount > 0 && Input.touchCount <= 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // The bounds 0 to 1 let the single touch through. input_Y is the horizontal delta
                // negated, so the rotation runs opposite to the drag direction.
                UpdateMouse(out input_X, out input_Y, 0, 1);

                targetTransform.Rotate(0, input_Y * rotateParameter.rotateUnit * Time.deltaTime, 0);

            }
        }

    }
}
