/*
 * Pages the children of root horizontally by swiping, snaps to whole pages, and hides itself once
 * swiped past the last one. Start lays the children side by side. The drag handlers move root with
 * the pointer and choose currentPos, and Update eases root to that page while no drag is active.
 * Rest returns to the first page and allows dragging again.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class UIHelpHandler : MonoBehaviour ,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    public RectTransform root;

    public int resolution_X =1080;
    public int resolution_Y=1920;
    public Vector2 cellSize=new Vector2(1440,1920);
    public float smooting=5000;

    private int childCount;
    private Vector2 startPos = Vector2.zero; //记录开始拖拽点坐标
    private Vector2 endPos = Vector2.zero; //记录结束拖拽点坐标
    private Vector2 lastPos=Vector2.zero;
    private int currentPos;

    private int screen_X;
    private int screen_Y;

    private float startPosX;

    private bool isDrag;

    private bool canDrag=true;

	void Start () 
    {
        screen_X = Screen.width;
        screen_Y = Screen.height;

        childCount = root.childCount;

        for (int i = 0; i < childCount; i++)
        {
            // Child i sits at i times the cell width, e.g. 0, 1440 and 2880 for three children.
            root.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * cellSize.x, 0);
        }
	}

    public void Rest()
    {
        currentPos=0;
        lastPos=Vector2.zero;
        endPos=Vector2.zero;
        root.anchoredPosition = lastPos;

        canDrag=true;
        isDrag=false;
    }
	
	void Update () 
    {
        if(!canDrag)
        {
            return;
        }

        if (!isDrag)
        {
            endPos = Vector2.MoveTowards(endPos, lastPos, this.smooting * Time.deltaTime);
            if (Vector2.Distance(endPos, lastPos) <= 2)
            {
                endPos = lastPos;

                // Once the snap reaches the page past the end, dragging stops and the object
                // deactivates; Rest re-enables dragging but doesn't reactivate the object.
                if(currentPos>=childCount)
                {
                    canDrag=false;

                    gameObject.SetActive(false);
                }

            }
            root.anchoredPosition = endPos; // 更新RootTest的位置
        }
	}

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }

        isDrag = true;
        // Pointer x is scaled to the reference width: on a 540 pixel screen a touch at 270 becomes
        // 540 of 1080.
        startPosX = (eventData.position.x/ screen_X) * resolution_X;
        startPos = root.anchoredPosition; // 记录开始拖拽时RootTest的位置
        endPos = startPos; 
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }

        // With the default 1080 width the drag must exceed 216 units; shorter drags snap back to
        // the same page.
        float distance = Vector2.Distance(startPos, endPos);
        if (distance > resolution_X * 0.2f) //只有当拖拽距离大于0.2倍宽度时，才做向后向前的移动
        {

            if (endPos.x < startPos.x)//根据这次拖拽的距离，来设置currentScreen，是自加还是自减,自动偏移到整页
            {

                Debug.Log("向左滑动" + (currentPos + 1));
                currentPos++;
                if (currentPos>= childCount)
                {
                    // currentPos can reach childCount, one past the last page, which Update treats
                    // as the signal to close.
                    currentPos = childCount;
                }

            }
            else
            {

                Debug.Log("向右滑动" + (currentPos - 1));
                currentPos--;
                if (currentPos<0)
                {
                    currentPos=0;
                }
            }

        }
        // Page n sits at minus n times the cell width; with three children, swiping left from the
        // last page sets 3 and targets -4320.
        lastPos = new Vector2(currentPos * -cellSize.x, startPos.y);//更新这次拖拽到整页后的点，位置
        isDrag = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }

        float endX = (eventData.position.x/ screen_X) * resolution_X - startPosX;
        // On the first page a rightward drag is ignored, so root can't move past its start.
        if (endX > 0 && currentPos <= 0)
        {
            return;
        }

        endPos = new Vector2(startPos.x + endX, startPos.y);
        root.anchoredPosition = endPos; //更新RootTest的位置
    }
}
