using UnityEngine;
using System.Collections;

public class UILookatMainCamera : MonoBehaviour
{

	private Transform trans;

	public Transform target;

    public string mGameObject;
    public RuntimeRenderingOperat cur;
    private UIManager uiManager;
    private eAppManager eappManager;
    public bool triggered;
    public int guiid;

    public void Awake()
    {
        eappManager = FindObjectOfType<eAppManager>().GetComponent<eAppManager>();
        uiManager = FindObjectOfType<UIManager>().GetComponent<UIManager>();
        trans = this.transform;
    }

    public void OnEnable()
    {
        this.triggered = false;
    }
    
    // LateUpdate is called after all Update functions have been called. This is useful to order script execution. For example a follow camera should always be implemented in LateUpdate because it tracks objects that might have moved inside Update.
    public void LateUpdate()
    {
        trans.LookAt(target);
    }

    public void UIEventInvok()
    {

        // The triggered flag blocks another tap until CloseUI clears it six seconds later;
        // OnEnable also clears it, because a coroutine stops when its object is disabled.
        if (!triggered)
        {
            // mGameObject must hold an integer string, or int.Parse throws; SwapSprite takes it as
            // a 1-based mark number.
            int element= int.Parse(mGameObject);
            uiManager.SwapSprite(element,guiid);
            eappManager.runtimeRendering.AlphaOperat(RuntimeRenderingOperat.Renderingtype.TRANSPARENT, RuntimeRenderingOperat.FadeType.IN, mGameObject);

            triggered = true;
            Animator eAnimator = GetComponent<Animator>();
            eAnimator.SetTrigger("In");
            StartCoroutine(CloseUI(eAnimator));

        }
        
        
    }

    System.Collections.IEnumerator CloseUI(Animator ani)
    {
        // The label stays shown for six seconds before the Out trigger.
        yield return new WaitForSeconds(6);
        ani.SetTrigger("Out");
        triggered = false;

    }
}
