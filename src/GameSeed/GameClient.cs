/*
 * Connects over TCP to a game server and exchanges newline-ended UTF-8 lines, each split at its
 * first space into a command key and optional data. Connect replaces any earlier connection and,
 * on success, starts a background thread that parses incoming lines into a concurrent queue. The
 * caller drains that queue with TryReceive from its own thread. State becomes Connected only after
 * a successful connect, and returns to None on Close or when the current connection's reader ends.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameSeed.Communication.Common
{
    public class SocketCommand
    {
        public string Command { get; set; }
        public string Data { get; set; }
    }

    public enum ClientState
    {
        None,
        Connected
    }

    /// <summary>
    /// A TCP connection to a game server. Both ways one UTF-8 line a command: its key, then a space
    /// and its data when it has data.
    /// </summary>
    public class GameClient
    {
        TcpClient _Tcp;
        StreamWriter _Writer;
        readonly ConcurrentQueue<SocketCommand> _Received = new ConcurrentQueue<SocketCommand>();

        public ClientState State { get; private set; }

        public void Connect(string host, int port)
        {
            // The old connection is closed first, so its reader thread ends and, no longer
            // matching _Tcp, leaves State alone.
            Close();
            TcpClient tcp = new TcpClient();
            try
            {
                tcp.Connect(host, port);
            }
            catch (SocketException)
            {
                // A refused connect leaves State at None, which callers check before sending.
                tcp.Dispose();
                return;
            }
            _Tcp = tcp;
            // No byte order mark, and AutoFlush sends each line as soon as it is written.
            _Writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            State = ClientState.Connected;
            new Thread(() => Read(tcp)) { IsBackground = true }.Start();
        }

        public void Send(SocketCommand command)
        {
            // The writer exists only after a successful Connect. For example, key "login" with
            // data "a b" goes out as "login a b".
            _Writer.WriteLine(command.Data == null ? command.Command : command.Command + " " + command.Data);
        }

        public bool TryReceive(out SocketCommand command)
        {
            return _Received.TryDequeue(out command);
        }

        public void Close()
        {
            if (_Tcp != null)
            {
                _Tcp.Close();
                _Tcp = null;
            }
            State = ClientState.None;
        }

        void Read(TcpClient tcp)
        {
            try
            {
                StreamReader reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    // Only the first space splits, so "chat hi there" gives Command "chat" and
                    // Data "hi there"; a line without a space has null Data.
                    int space = line.IndexOf(' ');
                    _Received.Enqueue(space < 0
                        ? new SocketCommand { Command = line }
                        : new SocketCommand { Command = line.Substring(0, space), Data = line.Substring(space + 1) });
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { } // closed
            // A reader of a replaced connection must not mark the newer connection as dropped.
            if (tcp == _Tcp)
            {
                State = ClientState.None; // dropped by the server
            }
        }
    }
}
