// Stand-in for the game's socket server: echoes every frame (4-byte big-endian body length,
// 4-byte big-endian action id, body) back to the client that sent it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SeekServer
{
    public class SocketEchoServer : IDisposable
    {
        private const int MaxBody = 16 * 1024 * 1024;

        private readonly object gate = new object();
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;
        private int port;
        private int frames;

        public int Port
        {
            get { return port; }
        }

        public string Address
        {
            get { return "127.0.0.1"; }
        }

        public int Frames
        {
            get { return Interlocked.CompareExchange(ref frames, 0, 0); }
        }

        public void Start()
        {
            if (listener != null)
            {
                return;
            }
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Name = "SocketEchoServer";
            accept.Start(listener);
        }

        public void Stop()
        {
            TcpListener tcp = listener;
            listener = null;
            if (tcp != null)
            {
                tcp.Stop();
            }
            lock (gate)
            {
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void AcceptLoop(object state)
        {
            TcpListener tcp = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = tcp.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (gate)
                {
                    if (listener != tcp)
                    {
                        client.Close();
                        return;
                    }
                    clients.Add(client);
                }
                Thread reader = new Thread(Serve);
                reader.IsBackground = true;
                reader.Start(client);
            }
        }

        private void Serve(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                byte[] header = new byte[8];
                while (ReadFully(stream, header, 8))
                {
                    int length = ReadInt(header, 0);
                    if (length < 0 || length > MaxBody)
                    {
                        break;
                    }
                    byte[] frame = new byte[8 + length];
                    Buffer.BlockCopy(header, 0, frame, 0, 8);
                    if (!ReadFully(stream, frame, length, 8))
                    {
                        break;
                    }
                    stream.Write(frame, 0, frame.Length);
                    Interlocked.Increment(ref frames);
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                lock (gate)
                {
                    clients.Remove(client);
                }
                client.Close();
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            return ReadFully(stream, buffer, count, 0);
        }

        // Reads exactly count bytes into buffer at offset; false if the client disconnects first.
        private static bool ReadFully(Stream stream, byte[] buffer, int count, int offset)
        {
            int done = 0;
            while (done < count)
            {
                int read = stream.Read(buffer, offset + done, count - done);
                if (read <= 0)
                {
                    return false;
                }
                done += read;
            }
            return true;
        }

        private static int ReadInt(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }
}
