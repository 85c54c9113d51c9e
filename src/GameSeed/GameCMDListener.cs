using System;
using System.Collections.Concurrent;
using GameSeed.Communication.Common;
using UnityEngine;

namespace GameSeed.Component
{
    /// <summary>
    /// Runs the queued Main sends, then hands each command the servers sent to the scripts of its
    /// GameObject by the command's key, after unlocking that key.
    /// </summary>
    public class GameCMDListener : MonoBehaviour
    {
        internal static readonly ConcurrentQueue<Action> MainQueue = new ConcurrentQueue<Action>();

        void Update()
        {
            Action action;
            for (int queued = MainQueue.Count; queued > 0 && MainQueue.TryDequeue(out action); queued--)
            {
                action();
            }
            GameService service = GameService.Instance;
            foreach (GameClient client in new[] { service.MainClient, service.LoginClient, service.GameClient })
            {
                SocketCommand command;
                while (client != null && client.TryReceive(out command))
                {
                    this.Send("UnLock", GSSendType.AtOnce, command.Command);
                    this.Send(command.Command, GSSendType.AtOnce, command);
                }
            }
        }
    }
}
