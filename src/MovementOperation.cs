/*
 * Pans the target with a two-finger drag, moving it in its local X and Z plane.
 */
using UnityEngine;

public class MovementOperation : GestureOperation
{
    MoveParameter moveParameter;
    float input_X;
    float input_Y;
    public bool fav ;
    public MovementOperation(MoveParameter moveParameter)
    {
        this.moveParameter = moveParameter;
    }//构造函数

    public override void GestureUpdate()//更新
    {
        UpdateMouse(out input_X, out input_Y, 2,2);


        if (Input.touchCount <= 2 && Input.touchCount >= 2)
        {
            {
                // Fingers farther apart than minDist are ignored here. Zoom instead needs them at
                // least minDist apart, so this one threshold splits a drag from a pinch.
                if (Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position) > moveParameter.minDist)
                    return;
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (Input.GetTouch(1).phase == TouchPhase.Moved)
                    {
                        // Translate without a Space argument works in local space. The negated
                        // input_Y drives X and input_X drives Z.
                        targetTransform.Translate(new Vector3(-input_Y, 0,input_X) * moveParameter.moveUnit * Time.deltaTime);

                    }
                }
            }
            
        }

    }
}
