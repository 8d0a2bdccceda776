// Stand-in for NGUI's EventDelegate (NGUI not available here): a call to a method found by name on a target (any visibility), or to a callback, with stored parameter values.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>One argument of the call: a value, or a field / property read from obj when called.</summary>
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        public Type expectedType = typeof(void);
        object mValue;

        public Parameter() { }
        public Parameter(object value) { mValue = value; }

        public object value
        {
            get
            {
                if (mValue != null) return mValue;
                if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = obj.GetType().GetField(this.field, flags);
                if (f != null) return f.GetValue(obj);
                PropertyInfo p = obj.GetType().GetProperty(this.field, flags);
                return p != null ? p.GetValue(obj) : null;
            }
            set { mValue = value; }
        }
    }

    // Target, name and parameters are kept as Unity keeps them (copied with a prefab); the method is looked up again when needed.
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters = new Parameter[0];
    MethodInfo mMethod;
    Callback mCallback;

    public bool oneShot;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }

    /// <summary>One slot per parameter of the method, to be filled before Execute.</summary>
    public Parameter[] parameters { get { return mParameters; } }

    public bool isValid { get { return mCallback != null || (mTarget != null && Method != null); } }

    public void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mTarget = target;
        mMethodName = methodName;
        mMethod = null;
        ParameterInfo[] infos = Method != null ? mMethod.GetParameters() : new ParameterInfo[0];
        mParameters = new Parameter[infos.Length];
        for (int i = 0; i < infos.Length; ++i) mParameters[i] = new Parameter { expectedType = infos[i].ParameterType };
    }

    // The target's method of that name, of any visibility, declared on its class or a base class.
    MethodInfo Method
    {
        get
        {
            if (mMethod != null || mTarget == null) return mMethod;
            for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == mMethodName) { mMethod = m; break; }
            return mMethod;
        }
    }

    /// <summary>Makes the call; false when there is nothing alive to call.</summary>
    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (mTarget == null || Method == null) return false;
        ParameterInfo[] infos = mMethod.GetParameters();
        object[] args = new object[infos.Length];
        for (int i = 0; i < infos.Length; ++i)
        {
            object v = i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null;
            Type type = infos[i].ParameterType;
            if (v != null && !type.IsInstanceOfType(v) && v is IConvertible) v = Convert.ChangeType(v, type);
            if (v == null && type.IsValueType) v = Activator.CreateInstance(type);
            args[i] = v;
        }
        mMethod.Invoke(mTarget, args);
        return true;
    }

    public override string ToString()
    {
        if (mCallback != null) return mCallback.Method.Name;
        return mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : null;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null) { ++i; continue; }
            del.Execute();
            if (i < list.Count && list[i] == del && del.oneShot) list.RemoveAt(i);
            else ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate del)
    {
        if (del != null && !list.Contains(del)) list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }
}
