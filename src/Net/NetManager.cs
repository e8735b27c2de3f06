/*
 * Holds one lazily created TcpClient and a buffer of received bytes. SendConnect connects
 * synchronously and, on a SocketException, logs it and drops the client. SendMessage writes a
 * frame only while connected. OnUpdate is polled from outside. Each call takes what the stream
 * already holds without waiting, appends it to the buffer, and cuts off complete frames in order.
 * A partial frame stays buffered for the next call. Init and ReConnect go through OnRemove, which
 * closes the client and throws the buffered bytes away.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Net
{
    /// <summary>
    /// The socket connection to AppConst.SocketAddress:SocketPort. A frame is the body length and the
    /// action id, each a big-endian int (through Converter), then the body. OnUpdate hands every
    /// frame received so far to NetworkMsgManager.recMsg.
    /// </summary>
    public class NetManager
    {
        private static NetManager m_instance;
        private TcpClient m_client;
        /// <summary>
        /// Bytes read but not yet cut into frames: one frame can arrive over several reads, or
        /// several frames in one read.
        /// </summary>
        private List<byte> m_received = new List<byte>();

        /// <summary>
        /// Set by NetworkMsgManager when a reconnect has taken too long and the player must log in
        /// again.
        /// </summary>
        public bool m_isBackLogin;

        public static NetManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new NetManager();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Starts clean: any earlier connection is closed.
        /// </summary>
        public void Init()
        {
            OnRemove();
        }

        public void SendConnect()
        {
            try
            {
                m_client = new TcpClient();
                // Connect blocks the calling thread until the connection is made or refused.
                m_client.Connect(AppConst.SocketAddress, AppConst.SocketPort);
            }
            catch (SocketException e)
            {
                MyDebug.LogError("SendConnect error : " + e.Message);
                OnDisConnect();
            }
        }

        public bool IsConnected()
        {
            // Connected reports the socket's state as of its last operation, so a peer that has
            // just closed can still read as connected.
            return m_client != null && m_client.Connected;
        }

        public void ReConnect()
        {
            // Clearing the buffer keeps a partial frame from the old connection from being read as
            // the start of the new stream.
            OnRemove();
            SendConnect();
        }

        public void OnDisConnect()
        {
            if (m_client != null)
            {
                m_client.Close();
                m_client = null;
            }
        }

        public void OnRemove()
        {
            OnDisConnect();
            m_received.Clear();
        }

        public void SendMessage(RequestMsgBase msgBase)
        {
            if (!IsConnected())
            {
                MyDebug.LogError("SendMessage without a connection : " + msgBase.getActionId());
                return;
            }
            // A null body is sent as an empty one, with length 0.
            byte[] body = msgBase.getData() ?? new byte[0];
            byte[] frame = new byte[8 + body.Length];
            // For example, a 5-byte body makes a 13-byte frame: the length in bytes 0–3, the
            // action id in bytes 4–7 and the body in bytes 8–12.
            BitConverter.GetBytes(Converter.GetBigEndian(body.Length)).CopyTo(frame, 0);
            BitConverter.GetBytes(Converter.GetBigEndian(msgBase.getActionId())).CopyTo(frame, 4);
            body.CopyTo(frame, 8);
            m_client.GetStream().Write(frame, 0, frame.Length);
        }

        public void OnUpdate()
        {
            if (!IsConnected())
            {
                return;
            }
            NetworkStream stream = m_client.GetStream();
            byte[] buffer = new byte[4096];
            // Reading only while DataAvailable is true means Read doesn't wait for more bytes and
            // hold up the frame.
            while (stream.DataAvailable)
            {
                int count = stream.Read(buffer, 0, buffer.Length);
                for (int i = 0; i < count; i++)
                {
                    m_received.Add(buffer[i]);
                }
            }
            // Each pass needs a whole 8-byte header before it can read the body length.
            while (m_received.Count >= 8)
            {
                byte[] head = m_received.GetRange(0, 8).ToArray();
                int length = Converter.GetBigEndian(BitConverter.ToInt32(head, 0));
                int actionId = Converter.GetBigEndian(BitConverter.ToInt32(head, 4));
                // For example, a header giving length 20 with 15 bytes buffered in all: 15 < 28,
                // so it returns, and the same header is read again on the next call.
                if (m_received.Count < 8 + length)
                {
                    return;
                }
                byte[] body = m_received.GetRange(8, length).ToArray();
                // The frame is removed before it is handed on, so the next header starts at index
                // 0 and this frame is consumed only once.
                m_received.RemoveRange(0, 8 + length);
                NetworkMsgManager.Instance.recMsg(actionId, body);
            }
        }
    }
}
