using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions handed over from plugin callbacks on the next Update of the game's thread.
/// </summary>
public class MainThread : MonoBehaviour
{
    static readonly Queue<Action> actions = new Queue<Action>();

    public static void Call(Action action)
    {
        lock (actions)
        {
            actions.Enqueue(action);
        }
    }

    void Update()
    {
        while (true)
        {
            Action action;
            lock (actions)
            {
                if (actions.Count == 0)
                {
                    return;
                }
                action = actions.Dequeue();
            }
            action();
        }
    }
}
