/*
 * Runs a list of configured method calls when OnClick is invoked. Each entry names a target script
 * and a method, and the call goes through SendMessage with no argument, a bool or an int,
 * following the same rules as eAnimationEvent. AddMono and RemoveMono edit that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class eButton : MonoBehaviour
{
    public string webUrl;
    public List<ACTIONDATA.MonoScript> monoScript = new List<ACTIONDATA.MonoScript>();

    public void OnClick()
    {
        if (webUrl != string.Empty && webUrl.Length > 0)
        {
            Debug.Log("Open URL :"+ webUrl);
        }

        if (monoScript.Count > 0)
        {
            for (int i = 0; i < monoScript.Count; i++)
            {
                // Entries without a target object or scripts are skipped, as are those whose
                // methodSelect lies past the method names; monoSelect picks the script that
                // receives the call.
                if (monoScript[i].gameobject != null && monoScript[i].monos.Length > 0)
                {
                    MonoBehaviour script = monoScript[i].monos[monoScript[i].monoSelect];
                    if (monoScript[i].method.Length > 0 && monoScript[i].method.Length > monoScript[i].methodSelect)
                    {
                        if (monoScript[i].monoMod == ACTIONDATA.MonoMsgMod.No_Parameters)
                        {
                            script.SendMessage(monoScript[i].method[monoScript[i].methodSelect]);
                        }
                        else if (monoScript[i].monoMod == ACTIONDATA.MonoMsgMod.Boolean)
                        {
                            script.SendMessage(monoScript[i].method[monoScript[i].methodSelect], monoScript[i].boolParameters);
                        }
                        else if (monoScript[i].monoMod == ACTIONDATA.MonoMsgMod.Integer)
                        {
                            script.SendMessage(monoScript[i].method[monoScript[i].methodSelect], monoScript[i].intParameters);
                        }
                    }
                }
            }
        }
    }
    public void AddMono()
    {
        monoScript.Add(new ACTIONDATA.MonoScript());
    }
    /// <summary>
    /// An index at or past the end is ignored.
    /// </summary>
    public void RemoveMono(int index)
    {
        if (monoScript.Count > index)
        {
            monoScript.RemoveAt(index);
        }
    }
}
