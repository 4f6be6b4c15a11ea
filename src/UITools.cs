/*
 * Moves a RectTransform horizontally toward a target: each call covers a Time.deltaTime *
 * moveSpeed share of the remaining distance, so it has to be called every frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UIMoveData
{
    public Vector2 direct;//移动的目标点
    public RectTransform trans;//移动的UI主体
    public float moveSpeed;//移动速度
	public Action method;//回调
}

public class UITools
{
    /// <summary>
    /// 让UI做位移动画
    /// </summary>
    /// <param name="umd">umd.//UIMoveData 类型的需要移动的参数信息</param>
    public static void UIMoveTo(ref UIMoveData umd)
    {
        Vector2 pos = Vector2.Lerp(umd.trans.anchoredPosition, umd.direct, Time.deltaTime * umd.moveSpeed);
        // Only x changes and the target's y is ignored. Example: x 0, target x 100, deltaTime 0.02
        // and speed 5 give x 10.
        umd.trans.anchoredPosition = new Vector2(pos.x, umd.trans.anchoredPosition.y);
    }
}
