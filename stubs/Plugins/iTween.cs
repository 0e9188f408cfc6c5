// Stand-in for the iTween tweening library: each tween's end state is applied at once, nothing is animated.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType
    {
        linear,
        spring,
        easeOutBack
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>The object ends where it already is.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
    }

    /// <summary>The object ends at full scale, where it already is.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
        Vector3 end = local ? target.transform.localPosition : target.transform.position;
        if (args["position"] is Vector3 position)
        {
            end = position;
        }
        end.x = args.ContainsKey("x") ? System.Convert.ToSingle(args["x"]) : end.x;
        end.y = args.ContainsKey("y") ? System.Convert.ToSingle(args["y"]) : end.y;
        end.z = args.ContainsKey("z") ? System.Convert.ToSingle(args["z"]) : end.z;
        if (local)
        {
            target.transform.localPosition = end;
        }
        else
        {
            target.transform.position = end;
        }
    }

    public static void Stop(GameObject target)
    {
    }
}
