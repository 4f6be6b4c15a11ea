/*
 * Cycles a set of UIFade items as a slide show: every timeInterval seconds the item at the head of
 * the queue fades out toward the end point and the next one fades in toward the center. Start
 * creates the start, center and end points as children, parks every item but the first at the
 * start point, fills the queue and launches the NextItemPop coroutine. GetCurrent and GetNext
 * share uiQueue, whose head is the item on show. With loop set the items keep cycling; otherwise
 * the show stops once the queue runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class UISideSliding : MonoBehaviour
{
    public enum DirectType
    {
        Left,
        Right,
        Top,
        Bottom

    };
    /// <summary>
    /// List order sets the show order, and the first entry is the one left in place at start.
    /// </summary>
    public List<UIFade> ufList;
    public Queue<UIFade> uiQueue;
    public float timeInterval;

    public bool loop;
    private Transform center;
    private Transform end;
    private Transform start;
    public DirectType ToEndDirect = DirectType.Left;

    UIFade uiFade;

    void Start()
    {
        CreateSCEPoints();
        uiQueue = new Queue<UIFade>();
        // A UIFade listed twice is queued only once.
        ufList.ForEach(s =>
        {
            if (!uiQueue.Contains(s))
            {
                uiQueue.Enqueue(s);
            }

        });
        StartCoroutine(NextItemPop());
    }
    void OnEnable()
    {
        // On the first enable uiQueue is still null because Start runs after OnEnable, so this
        // only restarts the show on later enables.
        if (uiQueue != null && uiQueue.Count > 0)
        {
            StartCoroutine(NextItemPop());
        }
    }
    void OnDisable()
    {

    }

    IEnumerator NextItemPop()
    {
        while (uiQueue.Count > 0)
        {
            yield return new WaitForSeconds(timeInterval);
            UIFade uf = GetCurrent();
            uf.enabled = true;
            uf.OnFade(true, end.localPosition);
            yield return new WaitForSeconds(0.025f);
            uf.OnRealseFade(start.localPosition);
            uf.enabled = false;
            uf = null;
            uf = GetNext();
            if (!uf)
                yield break;
            uf.enabled = true;
            uf.gameObject.SetActive(true);
            uf.OnFade(false, center.localPosition);
        }
    }

    UIFade GetCurrent()
    {
        return uiQueue.Peek();
    }

    UIFade GetNext()
    {
        // Example: queue [A, B, C] with loop becomes [B, C, A] and returns B; without loop it
        // becomes [B, C] and returns B. A last remaining item without loop returns null, which
        // ends NextItemPop.
        uiFade = uiQueue.Dequeue();
        if (loop)
        {
            uiQueue.Enqueue(uiFade);
        }
        return uiQueue.Count.Equals(0) ? null : uiQueue.Peek();
    }

    void CreateSCEPoints()
    {
        start = new GameObject("Start Point").transform;
        start.transform.SetParent(transform);
        start.localPosition = Vector3.zero;
        center = new GameObject("Center Point").transform;
        center.transform.SetParent(transform);
        center.localPosition = Vector3.zero;
        end = new GameObject("End Point").transform;
        end.transform.SetParent(transform);
        end.localPosition = Vector3.zero;

        // The points sit 512 units either side of the center along the chosen axis: for Left,
        // items enter from (512, 0) and leave toward (-512, 0). ToEndDirect is only read here, so
        // changing it after Start has no effect.
        switch (ToEndDirect)
        {
            case DirectType.Left:
                start.localPosition = Vector2.right * 512;
                end.localPosition = Vector3.left * 512;
                break;
            case DirectType.Right:
                start.localPosition = Vector2.left * 512;
                end.localPosition = Vector3.right * 512;
                break;
            case DirectType.Top:
                start.localPosition = -Vector2.up * 512;
                end.localPosition = Vector3.up * 512;
                break;
            case DirectType.Bottom:
                start.localPosition = Vector2.up * 512;
                end.localPosition = -Vector3.up * 512;
                break;
        }

        SetElementToS();
    }

    void SetElementToS()
    {
        // Index 0 is skipped so the first item stays where it was placed, as it is the one shown
        // first.
        for (int i = 1;i < ufList.Count;i++)
            ufList[i].transform.localPosition = start.localPosition;
    }
}
