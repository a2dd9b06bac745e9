// Stand-in for the visual state machine: the FSM asset is the host's, which declares the named
// float and bool variables and the actions of the current state. An enabled PlayMakerFSM enters
// its state (each action's OnEnter) and then calls OnUpdate each frame on every unfinished action.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    Fsm fsm;
    bool entered;

    public Fsm Fsm { get { return fsm ?? (fsm = new Fsm { Owner = gameObject }); } }
    public FsmVariables FsmVariables { get { return Fsm.Variables; } }

    /// <summary>
    /// There are no states, events or transitions here. The first Update calls OnEnter on every
    /// action in the list, and later Updates call OnUpdate on the unfinished ones. An action added
    /// after the first Update never gets OnEnter.
    /// </summary>
    void Update()
    {
        foreach (FsmStateAction action in Fsm.Actions.ToArray())
        {
            action.Fsm = Fsm;
            if (!entered) action.OnEnter();
            else if (!action.Finished) action.OnUpdate();
        }
        entered = true;
    }
}

namespace HutongGames.PlayMaker
{
    public class FsmFloat
    {
        public float Value;
        public bool UseVariable;
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }

    public class FsmBool
    {
        public bool Value;
        public bool UseVariable;
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }

    public class FsmOwnerDefault
    {
        /// <summary>Null means the FSM's own object.</summary>
        public GameObject GameObject;
    }

    public class FsmVariables
    {
        /// <summary>Host: the variables the asset declares.</summary>
        public Dictionary<string, FsmFloat> Floats = new Dictionary<string, FsmFloat>();
        public Dictionary<string, FsmBool> Bools = new Dictionary<string, FsmBool>();
        public FsmFloat FindFsmFloat(string name) { FsmFloat v; return Floats.TryGetValue(name, out v) ? v : null; }
        public FsmBool FindFsmBool(string name) { FsmBool v; return Bools.TryGetValue(name, out v) ? v : null; }
    }

    public class Fsm
    {
        public GameObject Owner;
        public FsmVariables Variables = new FsmVariables();
        /// <summary>Host: the actions of the current state.</summary>
        public List<FsmStateAction> Actions = new List<FsmStateAction>();
        public FsmFloat GetFsmFloat(string name) { return Variables.FindFsmFloat(name); }
        public FsmBool GetFsmBool(string name) { return Variables.FindFsmBool(name); }
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            return ownerDefault == null || ownerDefault.GameObject == null ? Owner : ownerDefault.GameObject;
        }
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public bool Finished { get; private set; }
        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public void Finish() { Finished = true; }
    }

    public abstract class ComponentAction<T> : FsmStateAction where T : Component
    {
        T cachedComponent;
        protected Rigidbody rigidbody { get { return cachedComponent as Rigidbody; } }
        protected bool UpdateCache(GameObject go)
        {
            if (go == null) return false;
            if (cachedComponent == null || cachedComponent.gameObject != go) cachedComponent = go.GetComponent<T>();
            return cachedComponent != null;
        }
    }

    public enum ActionCategory { Audio, Physics }

    public class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category) { }
        public ActionCategoryAttribute(ActionCategory category) { }
    }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
    public class HelpUrlAttribute : Attribute { public HelpUrlAttribute(string url) { } }
    public class RequiredFieldAttribute : Attribute { }
    public class CheckForComponentAttribute : Attribute { public CheckForComponentAttribute(Type type) { } }
    public class HasFloatSliderAttribute : Attribute { public HasFloatSliderAttribute(float minValue, float maxValue) { } }
}
