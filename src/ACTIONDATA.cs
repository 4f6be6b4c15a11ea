using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Timed actions played by eTargetPlayer, eAnimationEvent and eButton.
/// </summary>
namespace ACTIONDATA
{
    public enum EnabledMod
    {
        Renderer_ON,
        Renderer_OFF,
        Enabled_ON,
        Enabled_OFF,
        Instantiate
    }

    public enum MonoMsgMod
    {
        No_Parameters,
        Boolean,
        Integer
    }

    /// <summary>
    /// Once, the default, ends playback after the last action.
    /// </summary>
    public enum PlayMode
    {
        Once,
        Loop,
        Custom
    }

    /// <summary>
    /// Actions at absolute times, the total length and what happens after it.
    /// </summary>
    [Serializable]
    public class ActionList
    {
        public List<Action> action = new List<Action>();
        public float length;
        public PlayMode playMode;
        public int loopIndex;
    }

    [Serializable]
    public class Action
    {
        public float time;
        public List<ObjectEnabled> objectEnabled = new List<ObjectEnabled>();
        public List<MonoScript> monoScript = new List<MonoScript>();
    }

    [Serializable]
    public class ObjectEnabled
    {
        public EnabledMod enabledMode;
        public GameObject objects;
        public Transform enabledPos;
    }

    /// <summary>
    /// A message sent to monos[monoSelect] by the name method[methodSelect], with the argument monoMod picks.
    /// </summary>
    [Serializable]
    public class MonoScript
    {
        public GameObject gameobject;
        public MonoBehaviour[] monos = new MonoBehaviour[0];
        public int monoSelect;
        public string[] method = new string[0];
        public int methodSelect;
        public MonoMsgMod monoMod;
        public bool boolParameters;
        public int intParameters;
    }
}
