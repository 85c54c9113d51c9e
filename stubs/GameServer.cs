// Stand-in for the game's server: a TCP listener on loopback that sends the host's lines to the
// connected game client and keeps the lines it received. None of the server's rules are here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
    readonly TcpListener _Listener;
    readonly List<string> _Received = new List<string>();
    TcpClient _Client;

    // Port 0 takes a free port.
    public GameServer(int port)
    {
        _Listener = new TcpListener(IPAddress.Loopback, port);
        _Listener.Start();
        Port = ((IPEndPoint)_Listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public int Port { get; }

    public string[] Received
    {
        get { lock (_Received) return _Received.ToArray(); }
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = _Listener.AcceptTcpClient();
                lock (_Received) _Client = client;
                new Thread(() => Read(client)) { IsBackground = true }.Start();
            }
        }
        catch (Exception e) when (e is SocketException || e is InvalidOperationException) { } // stopped
    }

    void Read(TcpClient client)
    {
        try
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            for (string line; (line = reader.ReadLine()) != null;)
            {
                lock (_Received) _Received.Add(line);
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { } // closed
        lock (_Received) if (_Client == client) _Client = null;
    }

    // Sends one line to the game client, waiting a moment for it to connect; false when none does.
    public bool Send(string line)
    {
        Stopwatch waited = Stopwatch.StartNew();
        while (true)
        {
            lock (_Received)
            {
                if (_Client != null)
                {
                    byte[] data = Encoding.UTF8.GetBytes(line + "\n");
                    _Client.GetStream().Write(data, 0, data.Length);
                    return true;
                }
            }
            if (waited.ElapsedMilliseconds > 2000) return false;
            Thread.Sleep(5);
        }
    }

    public void Stop()
    {
        _Listener.Stop();
        lock (_Received) _Client?.Close();
    }
}
