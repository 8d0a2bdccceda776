// Stand-in for Photon PUN's PhotonView and RPCs: with the local player alone, an RPC runs its [PunRPC] method here when the targets include the sender.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        this.timestamp = timestamp;
        photonView = view;
    }
}

public class PhotonView : MonoBehaviour
{
    /// <summary>0 for a view placed in a scene or instantiated without PhotonNetwork.Instantiate.</summary>
    public int viewID;
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();

    /// <summary>The local player is alone on this machine, so every view is theirs.</summary>
    public bool isMine { get { return ownerId == 0 || ownerId == PhotonNetwork.player.ID; } }

    public PhotonPlayer owner { get { return ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogWarning("RPCs can only be sent in rooms; " + methodName + " not sent.");
            return;
        }
        bool toSender = target == PhotonTargets.All || target == PhotonTargets.AllBuffered
            || target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer
            || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        if (toSender)
            RunLocally(methodName, parameters ?? new object[] { null });
    }

    // Calls the [PunRPC] method of that name (any visibility) on each script of this object,
    // adding a PhotonMessageInfo when the method takes one last.
    void RunLocally(string methodName, object[] parameters)
    {
        var info = new PhotonMessageInfo(PhotonNetwork.player, Environment.TickCount64 / 1000.0, this);
        bool found = false;
        foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
        {
            for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = parameters;
                    if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
                    {
                        args = new object[parameters.Length + 1];
                        parameters.CopyTo(args, 0);
                        args[parameters.Length] = info;
                    }
                    if (ps.Length != args.Length) continue;
                    m.Invoke(script, args);
                    found = true;
                }
            }
        }
        if (!found)
            Debug.LogError("PhotonView " + viewID + " on " + name + " has no method \"" + methodName + "\" marked with [PunRPC] taking these arguments.");
    }
}

/// <summary>Syncs an Animator's parameters to other players; with no other player it has nothing to do.</summary>
public class PhotonAnimatorView : MonoBehaviour { }
