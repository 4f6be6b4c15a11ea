/*
 * Plays timed action sequences on a target. Each ActionList holds actions with absolute times, a
 * total length and a play mode; Play turns those times into waiting gaps in currentActionTime, and
 * the PlayTarget coroutine waits each gap, then shows, hides, activates or spawns objects and
 * sends messages to scripts for that action. After the last action it waits out the rest of the
 * length, then replays, jumps to another list, or stops. The remaining public methods edit
 * actionList by index and ignore indices that are too large.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ACTIONDATA;


public class eTargetPlayer : MonoBehaviour
{
    public int currentActionIndex = 0;
    public List<ActionList> actionList = new List<ActionList>();
    public List<float> currentActionTime = new List<float>();
    
    /// <summary>
    /// The target starts hidden: renderers and colliders are off on itself and all children.
    /// </summary>
    void Start()
    {
        RendererObject(this.gameObject, false);
    }

    public void Play(int index)
    {
        // Cancels any running sequence first, a looping one included, so only one plays at a time;
        // an index past the end or a list with no actions leaves nothing playing.
        StopAllCoroutines();
        currentActionIndex = index; 
        if (currentActionIndex < actionList.Count && actionList[currentActionIndex].action.Count > 0)
        {
            currentActionTime.Clear(); 
           
            // Gaps are the first action's time, then the difference between neighbours, then
            // length minus the last time. Times 1, 3, 4 with length 6 give [1, 2, 1, 2], one more
            // entry than there are actions.
            currentActionTime.Add(actionList[currentActionIndex].action[0].time);
            for (int a = 1; a < actionList[currentActionIndex].action.Count; a++)
            {
                float cTime = actionList[currentActionIndex].action[a].time - actionList[currentActionIndex].action[a - 1].time;
                currentActionTime.Add(cTime);
            }
            currentActionTime.Add(actionList[currentActionIndex].length - actionList[currentActionIndex].action[actionList[currentActionIndex].action.Count - 1].time);

            StartCoroutine(PlayTarget());
        }
    }

    /// <summary>
    /// Hides the target but leaves objects that earlier actions activated or spawned as they are.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        RendererObject(this.gameObject, false);
    }


    IEnumerator PlayTarget()
    {
        // Runs once per action: gap c is waited before action c is applied, and the last gap is
        // waited after the loop.
        for(int c = 0; c < currentActionTime.Count-1; c++)
        {
            yield return new WaitForSeconds(currentActionTime[c]);

            #region Enabled
            if (actionList[currentActionIndex].action[c].objectEnabled.Count > 0)
            {
                for (int t = 0; t < actionList[currentActionIndex].action[c].objectEnabled.Count; t++)
                {
                    switch (actionList[currentActionIndex].action[c].objectEnabled[t].enabledMode)
                    {
                        // Renderer modes toggle renderers and colliders under the object but keep
                        // it active; Enabled modes switch the whole GameObject.
                        case EnabledMod.Renderer_ON:
                            {
                                RendererObject(actionList[currentActionIndex].action[c].objectEnabled[t].objects, true);
                                break;
                            }
                        case EnabledMod.Renderer_OFF:
                            {
                                RendererObject(actionList[currentActionIndex].action[c].objectEnabled[t].objects, false);
                                break;
                            }
                        case EnabledMod.Enabled_ON:
                            {
                                actionList[currentActionIndex].action[c].objectEnabled[t].objects.SetActive(true);
                                break;
                            }
                        case EnabledMod.Enabled_OFF:
                            {
                                actionList[currentActionIndex].action[c].objectEnabled[t].objects.SetActive(false);
                                break;
                            }
                        // Spawns a copy at enabledPos when set, otherwise at this target's
                        // position and rotation; copies are not kept track of, so Stop leaves them
                        // in the scene.
                        case EnabledMod.Instantiate:
                            {
                                if (actionList[currentActionIndex].action[c].objectEnabled[t].enabledPos != null)
                                {
                                    Instantiate(actionList[currentActionIndex].action[c].objectEnabled[t].objects, actionList[currentActionIndex].action[c].objectEnabled[t].enabledPos.position, actionList[currentActionIndex].action[c].objectEnabled[t].enabledPos.rotation);
                                }
                                else
                                {
                                    Instantiate(actionList[currentActionIndex].action[c].objectEnabled[t].objects, this.gameObject.transform.position, this.gameObject.transform.rotation);
                                }
                                break;
                            }

                    }
                }
            }

            #endregion

            #region MonoScript

            if (actionList[currentActionIndex].action[c].monoScript.Count > 0)
            {
                for (int t = 0; t < actionList[currentActionIndex].action[c].monoScript.Count; t++)
                {
                    // The gameobject field is only checked for null; the message goes to the
                    // component picked by monoSelect.
                    if (actionList[currentActionIndex].action[c].monoScript[t].gameobject != null)
                    {
                        if (actionList[currentActionIndex].action[c].monoScript[t].monos.Length > 0)
                        {
                            MonoBehaviour mono = actionList[currentActionIndex].action[c].monoScript[t].monos[actionList[currentActionIndex].action[c].monoScript[t].monoSelect];
                            if (actionList[currentActionIndex].action[c].monoScript[t].method.Length > 0)
                            {
                                // methodSelect must be below method.Length; otherwise this entry
                                // is skipped.
                                if (actionList[currentActionIndex].action[c].monoScript[t].method.Length > actionList[currentActionIndex].action[c].monoScript[t].methodSelect)
                                {
                                    // SendMessage calls the named method on every MonoBehaviour of
                                    // mono's GameObject; monoMod decides whether no parameter,
                                    // boolParameters or intParameters is passed.
                                    switch (actionList[currentActionIndex].action[c].monoScript[t].monoMod)
                                    {
                                        case MonoMsgMod.No_Parameters: mono.SendMessage(actionList[currentActionIndex].action[c].monoScript[t].method[actionList[currentActionIndex].action[c].monoScript[t].methodSelect]); break;
                                        case MonoMsgMod.Boolean: mono.SendMessage(actionList[currentActionIndex].action[c].monoScript[t].method[actionList[currentActionIndex].action[c].monoScript[t].methodSelect], actionList[currentActionIndex].action[c].monoScript[t].boolParameters); break;
                                        case MonoMsgMod.Integer: mono.SendMessage(actionList[currentActionIndex].action[c].monoScript[t].method[actionList[currentActionIndex].action[c].monoScript[t].methodSelect], actionList[currentActionIndex].action[c].monoScript[t].intParameters); break;

                                    }
                                }
                            }

                        }
                    }
                }
            }
            #endregion
        }
        // Waits the final gap, from the last action to length, before choosing what happens next.
        yield return new WaitForSeconds(currentActionTime[currentActionTime.Count-1]);
        switch (actionList[currentActionIndex].playMode)
        {
            // Loop starts a fresh run over the same gaps; this run ends right after.
            case PlayMode.Loop:
                {
                    StartCoroutine(PlayTarget());
                    break;
                }
            // Custom calls Play on loopIndex, which stops this coroutine and rebuilds the gaps for
            // that list; any other play mode simply ends.
            case PlayMode.Custom:
                {
                    Play(actionList[currentActionIndex].loopIndex);
                    break; 
                }
        }  
    }

    /// <summary>
    /// Passing true includes inactive children, so they are toggled as well and show the same state
    /// once activated; colliders follow the renderers so hidden parts take no part in collisions or
    /// raycasts.
    /// </summary>
    void RendererObject(GameObject r, bool e)
    {
        Renderer[] rs = r.GetComponentsInChildren<Renderer>(true);
        Collider[] cs = r.GetComponentsInChildren<Collider>(true);
        foreach (Renderer t in rs)
        {
            t.enabled = e;
        }
        foreach (Collider t in cs)
        {
            t.enabled = e;
        }
    }



    /// <summary>
    /// index selects the ActionList, i the action inside it and b the entry in that action's list;
    /// the other edit methods use the same numbering.
    /// </summary>
    public void RemoveMonoScript(int index, int i, int b)
    {
        if (actionList.Count > index)
        {
            if (actionList[index].action.Count > i)
            {
                if (actionList[index].action[i].monoScript.Count > b)
                {
                    actionList[index].action[i].monoScript.RemoveAt(b);
                }
            }
        }
    }

    public void AddMonoScript(int index, int i)
    {
        if (actionList.Count > index)
        {
            if (actionList[index].action.Count > i)
            {
                actionList[index].action[i].monoScript.Add(new MonoScript());
            }
        }
    }

    public void RemoveObjectEnabled(int index, int i, int b)
    {
        if (actionList.Count > index)
        {
            if (actionList[index].action.Count > i)
            {
                if (actionList[index].action[i].objectEnabled.Count > b)
                {
                    actionList[index].action[i].objectEnabled.RemoveAt(b);
                }
            }
        }
    }

    public void AddObjectEnabled(int index, int i)
    {
        if (actionList.Count > index)
        {
            if (actionList[index].action.Count > i)
            {
                actionList[index].action[i].objectEnabled.Add(new ObjectEnabled());
            }
        }
    }

    /// <summary>
    /// Appends a blank action at the end of list index; Play turns its time into a gap from the
    /// action before it.
    /// </summary>
    public void AddTime(int index)
    {
        if (actionList.Count > index)
        {
            actionList[index].action.Add(new Action());
        }      
    }

    public void RemoveTime(int index, int i)
    {
        if (actionList.Count > index)
        {
            if (actionList[index].action.Count > i)
            {
                actionList[index].action.RemoveAt(i);
            }
        }
    }

    public void AddAction()
    {
        actionList.Add(new ActionList());
    }

    /// <summary>
    /// Removing a list shifts later lists down, so indices held elsewhere, such as a Custom
    /// loopIndex, may then point to a different list.
    /// </summary>
    public void RemoveAction(int index)
    {
        if (index < actionList.Count)
        {
            actionList.RemoveAt(index);
        }
    }


}
