/*
 * Lets a user rotate, move and zoom three target transforms by touch, and puts them back to their
 * local defaults on request. Initial must run before Update or Rest, because it builds the
 * operation objects from the Inspector parameters. Each frame, Update does nothing until all three
 * targets in restP are set, then passes them to the rotate, move and zoom operations and runs
 * each. ClearData resets the targets and then clears them, so later frames skip gesture handling.
 */
using UnityEngine;
using UnityEngine.Events;
public class GestureDecorators : MonoBehaviour
{
    private RotateOperation rotateOperation;
    internal MovementOperation movementOperation;
    private RestOperation restOperation;
    private ZoomOperation zoomOperation;
    public RotateParameter rp;
    public MoveParameter mp;
    public ZoomParamater zoomp;
    public RestParameter restP;
    private float ratio;//屏幕比列
    static GestureDecorators instance;//静态单例
    /// <summary>
    /// Looks up the scene instance on the first call and caches it. Later calls return the cached
    /// one.
    /// </summary>
    public static GestureDecorators GetInstance()
    {
        if (instance==null)
        {
            instance = FindObjectOfType<GestureDecorators>();
        }
        return instance;
    }
    public void Initial()
    {
        float width = Screen.width;
        float height = Screen.height;
        ratio = height / width;
        // Ratio is height over width, rounded. Portrait 1080x1920 gives 1.78, which rounds to 2,
        // so minDist is 300 pixels. Landscape gives 0.56, which rounds to 1, so minDist is 150.
        // Zoom uses the same threshold.
        mp.minDist = Mathf.RoundToInt(ratio) * 150;
        zoomp.minDist= mp.minDist;
        rotateOperation = new RotateOperation(rp);
        movementOperation = new MovementOperation(mp);
        zoomOperation = new ZoomOperation(zoomp);
        // RestParameter is a struct, so restOperation keeps a copy. Targets changed in restP after
        // Initial are not seen by Rest.
        restOperation = new RestOperation(restP);
    }
    public void Update()//更新
    {
        // ClearData sets these to null, which turns gesture handling off until new targets are
        // assigned.
        if (restP.zoomTarget == null|| restP.moveTarget == null|| restP.rotateTarget == null)
            return;
        rotateOperation.SetTargetTransform(restP.rotateTarget);//设置操控目标
        movementOperation.SetTargetTransform(restP.moveTarget);//设置操控目标
        zoomOperation.SetTargetTransform(restP.zoomTarget);//设置操控目标
        if (rotateOperation != null)//如果不为空就持续更新
        {
            rotateOperation.GestureUpdate();
        }
        if (movementOperation != null)//如果不为空就持续更新
        {
            movementOperation.GestureUpdate();
        }
        if (zoomOperation != null)//如果不为空就持续更新
        {
            zoomOperation.GestureUpdate();

        }

    }



    public void Rest()//复原
    {
        restOperation.GestureUpdate();
    }
    public void ClearData()//清除数据
    {
        Rest();
        restP.moveTarget = null;
        restP.rotateTarget = null;
        restP.zoomTarget = null;
    }
    
    private void OnGUI()
    {
        // Shows the pixel distance between the first two touches, the same measure that movement
        // and zoom compare with minDist.
        if (Input.touchCount >= 2)
            GUILayout.Label((Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)).ToString());
    }

   
}
