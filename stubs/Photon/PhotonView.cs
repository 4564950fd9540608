// Stand-in for Photon PUN 1.x's PhotonView: view id, owner and RPCs; the server runs in-process (PhotonServer).
using System;
using System.Reflection;

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public int ownerId;

    public PhotonPlayer owner
    {
        get { return PhotonNetwork.FindPlayer(ownerId); }
    }

    public bool isMine
    {
        get
        {
            bool ownerActive = ownerId != 0 && owner != null;
            return ownerId == PhotonNetwork.player.ID || (!ownerActive && PhotonNetwork.isMasterClient);
        }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.Rpc(this, methodName, target, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        PhotonNetwork.Rpc(this, methodName, targetPlayer, parameters);
    }

    /// <summary>
    /// encrypt is ignored and the call goes as a plain RPC, while PUN encrypts the parameters when
    /// encrypt is true.
    /// </summary>
    public void RpcSecure(string methodName, PhotonTargets target, bool encrypt, params object[] parameters)
    {
        PhotonNetwork.Rpc(this, methodName, target, parameters);
    }

    public void RpcSecure(string methodName, PhotonPlayer targetPlayer, bool encrypt, params object[] parameters)
    {
        PhotonNetwork.Rpc(this, methodName, targetPlayer, parameters);
    }

    internal void Execute(string methodName, object[] args, PhotonMessageInfo info)
    {
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object[] callArgs = method.Name == methodName && method.IsDefined(typeof(PunRPC), true) ? Arguments(method.GetParameters(), args, info) : null;
                if (callArgs != null)
                {
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, callArgs, null);
                    break;
                }
            }
        }
    }

    private static object[] Arguments(ParameterInfo[] parameters, object[] args, PhotonMessageInfo info)
    {
        bool withInfo = parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(PhotonMessageInfo);
        if (parameters.Length != args.Length && !withInfo)
        {
            return null;
        }
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            bool fits = args[i] == null ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null : type.IsInstanceOfType(args[i]);
            if (!fits)
            {
                return null;
            }
        }
        if (!withInfo)
        {
            return args;
        }
        object[] callArgs = new object[parameters.Length];
        args.CopyTo(callArgs, 0);
        callArgs[args.Length] = info;
        return callArgs;
    }
}
