/*
 * Runs configured actions by index, in the form an animation event with an int argument can call.
 * PlayAnimationEvents looks up one entry of events, applies its object toggles, spawns and
 * renderer switches, then sends its method messages. The Add and Remove methods edit the same
 * nested lists, each ignoring indices past the end. RendererObject is the shared helper for the
 * two renderer modes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class eAnimationEvent : MonoBehaviour
{
    public List<ACTIONDATA.Action> events = new List<ACTIONDATA.Action>();

    public void PlayAnimationEvents(int index)
    {
        // An index at or past the end of events does nothing.
        if (events.Count > index)
        {
            if (events[index].objectEnabled.Count > 0)
            {
                for (int i = 0; i < events[index].objectEnabled.Count; i++)
                {
                    switch (events[index].objectEnabled[i].enabledMode)
                    {
                        // The renderer modes only switch renderers and colliders on the object and
                        // all its children, including inactive ones. Unlike the Enabled modes,
                        // they leave the object's active state alone.
                        case ACTIONDATA.EnabledMod.Renderer_ON:
                            RendererObject(events[index].objectEnabled[i].objects, true);
                            break;
                        case ACTIONDATA.EnabledMod.Renderer_OFF:
                            RendererObject(events[index].objectEnabled[i].objects, false);
                            break;
                        case ACTIONDATA.EnabledMod.Enabled_ON:
                            events[index].objectEnabled[i].objects.SetActive(true);
                            break;
                        case ACTIONDATA.EnabledMod.Enabled_OFF:
                            events[index].objectEnabled[i].objects.SetActive(false);
                            break;
                        case ACTIONDATA.EnabledMod.Instantiate:
                            // With no enabledPos the copy spawns at this object's own position and
                            // rotation.
                            if (events[index].objectEnabled[i].enabledPos != null)
                            {
                                Instantiate(events[index].objectEnabled[i].objects, events[index].objectEnabled[i].enabledPos.position, events[index].objectEnabled[i].enabledPos.rotation);
                            }
                            else
                            {
                                Instantiate(events[index].objectEnabled[i].objects, gameObject.transform.position, gameObject.transform.rotation);
                            }
                            break;
                    }
                }
            }

            if (events[index].monoScript.Count > 0)
            {
                for (int i = 0; i < events[index].monoScript.Count; i++)
                {
                    // Entries without a target object or without any candidate scripts are
                    // skipped; monoSelect then picks the script that receives the message.
                    if (events[index].monoScript[i].gameobject != null && events[index].monoScript[i].monos.Length > 0)
                    {
                        MonoBehaviour script = events[index].monoScript[i].monos[events[index].monoScript[i].monoSelect];
                        // methodSelect has to fall inside method, so an entry whose selection
                        // points past the list of names sends nothing.
                        if (events[index].monoScript[i].method.Length > 0 && events[index].monoScript[i].method.Length > events[index].monoScript[i].methodSelect)
                        {
                            // The mode picks which stored argument goes with the message: none,
                            // boolParameters or intParameters, and any other mode sends nothing.
                            // SendMessage calls every method of that name on the script's
                            // GameObject, not only on the chosen script.
                            if (events[index].monoScript[i].monoMod == ACTIONDATA.MonoMsgMod.No_Parameters)
                            {
                                script.SendMessage(events[index].monoScript[i].method[events[index].monoScript[i].methodSelect]);
                            }
                            else if (events[index].monoScript[i].monoMod == ACTIONDATA.MonoMsgMod.Boolean)
                            {
                                script.SendMessage(events[index].monoScript[i].method[events[index].monoScript[i].methodSelect], events[index].monoScript[i].boolParameters);
                            }
                            else if (events[index].monoScript[i].monoMod == ACTIONDATA.MonoMsgMod.Integer)
                            {
                                script.SendMessage(events[index].monoScript[i].method[events[index].monoScript[i].methodSelect], events[index].monoScript[i].intParameters);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both Remove methods check the outer and the inner index, so out-of-range calls are ignored.
    /// </summary>
    public void RemoveMonoScript(int index, int i)
    {
        if (events.Count > index && events[index].monoScript.Count > i)
        {
            events[index].monoScript.RemoveAt(i);
        }
    }

    public void AddMonoScript(int index)
    {
        if (events.Count > index)
        {
            events[index].monoScript.Add(new ACTIONDATA.MonoScript());
        }
    }

    public void RemoveObjectEnabled(int index, int i)
    {
        if (events.Count > index && events[index].objectEnabled.Count > i)
        {
            events[index].objectEnabled.RemoveAt(i);
        }
    }

    public void AddObjectEnabled(int index)
    {
        if (events.Count > index)
        {
            events[index].objectEnabled.Add(new ACTIONDATA.ObjectEnabled());
        }
    }

    public void RemoveEvents(int index)
    {
        if (events.Count > index)
        {
            events.RemoveAt(index);
        }
    }

    public void AddEvents()
    {
        events.Add(new ACTIONDATA.Action());
    }

    /// <summary>
    /// Renderers and colliders are switched together so that a hidden object also stops taking part
    /// in physics and raycasts.
    /// </summary>
    private void RendererObject(GameObject r, bool e)
    {
        Renderer[] _r = r.GetComponentsInChildren<Renderer>(true);
        Collider[] _c = r.GetComponentsInChildren<Collider>(true);
        foreach (Renderer _v in _r)
        {
            _v.enabled = e;
        }
        foreach (Collider _v in _c)
        {
            _v.enabled = e;
        }
    }
}
