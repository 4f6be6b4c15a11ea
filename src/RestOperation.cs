/*
 * Puts the targets back to the parent-relative defaults: zero position, no rotation and a scale of
 * one.
 */
using UnityEngine;

public class RestOperation : GestureOperation
{
    RestParameter restParameter;//复原参数
    public RestOperation(RestParameter restParameter)
    {
        this.restParameter = restParameter;
        restParameter.GetOriginalValue();
    }//构造函数

    public override void GestureUpdate()//更新
    {
        // All three targets must be set, since each one is written without a check.
        restParameter.moveTarget.localPosition = Vector3.zero;
        restParameter.rotateTarget.localRotation = Quaternion.identity;
        restParameter.zoomTarget.localScale = Vector3.one;
    }
}
