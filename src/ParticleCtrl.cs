/*
 * Plays, stops or pauses particle systems on a schedule set in the inspector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One scheduled action: the system, whether its children follow, the delay in seconds and the
/// action to take.
/// </summary>
[System.Serializable]

public class ParticleParameter
{
    public ParticleSystem ps;
    public bool ctrlWithChild;
    public float atCurrentTimeStop;
    public enum CurStatus
    {
        Play,	
        Stop,
        Pasue
    }

    public CurStatus curStatus;
}

public class ParticleCtrl : MonoBehaviour
{
    public bool debug = false;
    public List<ParticleParameter> ppData = new List<ParticleParameter>();

    public void Start()
    {
        // All entries get their own coroutine at once, so delays count from Start and don't add
        // up: entries at 1 and 3 seconds fire at 1 and 3, not at 1 and 4.
        for (int i = 0; i < ppData.Count; i++)
        {
            StartCoroutine(CtrlParticle(i));
        }
    }

    IEnumerator CtrlParticle(int index)
    {

        yield return new WaitForSeconds(ppData[index].atCurrentTimeStop);
        switch (ppData[index].curStatus)
        {
            case ParticleParameter.CurStatus.Play:
                // ctrlWithChild is passed as the withChildren argument, so child systems receive
                // the same command.
                ppData[index].ps.Play(ppData[index].ctrlWithChild);
                if (debug)
                {
                    Debug.Log(string.Format("已执行到第{0}步---{1}", index, gameObject.name));
                }
                break;
            case ParticleParameter.CurStatus.Stop:
                ppData[index].ps.Stop(ppData[index].ctrlWithChild);
                if (debug)
                {
                    Debug.Log(string.Format("已执行到第{0}步---{1}", index, gameObject.name));
                }
                break;
            case ParticleParameter.CurStatus.Pasue:
                ppData[index].ps.Pause(ppData[index].ctrlWithChild);
                if (debug)
                {
                    Debug.Log(string.Format("已执行到第{0}步---{1}", index, gameObject.name));
                }
                break;
            default:
                break;
        }  
    }
}
