/*
 * Carries raw bytes over TCP to the device's fixed port. Connect replaces any existing socket and
 * connects asynchronously; on success it starts a background receive thread and raises Connected.
 * Receive forwards each received chunk as DataReceived until the connection ends. _socket holds
 * the current socket. OnConnectionFailed compares against it, so only the loss of the current
 * socket is reported; a socket closed by Disconnect or replaced by Connect raises nothing.
 */
namespace Ied
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    /// <summary>
    /// Физический канал сервисного порта по Ethernet: TCP-соединение с прибором (порт МЭК 104).
    /// </summary>
    public class EnipServiceSocket : IEnipServicePhysical
    {
        private const int Port = 2404;

        private IPAddress _ipAddress;
        private Socket _socket;
        private byte[] _lastPacketSent;

        public event EventHandler<EnipServicePhysicalEventArgs> Connected;
        public event EventHandler<EnipServicePhysicalEventArgs> ConnectionFailed;
        public event EventHandler<EnipServicePhysicalEventArgs> DataReceived;

        public int BitRate
        {
            get
            {
                return 10000000;
            }
        }

        public bool IsConnected
        {
            get
            {
                // A local copy is used because another thread may set _socket to null between the
                // check and the use.
                Socket socket = _socket;
                return socket != null && socket.Connected;
            }
        }

        public EnipServiceSocket(IPAddress ipAddress)
        {
            _ipAddress = ipAddress;
        }

        public void Connect()
        {
            // The previous socket is closed first; its late callbacks no longer match _socket and
            // report nothing.
            Disconnect();
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            _socket = socket;
            socket.BeginConnect(_ipAddress, Port, result =>
                {
                    try
                    {
                        socket.EndConnect(result);
                    }
                    catch (ObjectDisposedException)
                    {
                        // The socket was closed while connecting, so the attempt ends without any
                        // event.
                        return;
                    }
                    catch (SocketException)
                    {
                        OnConnectionFailed(socket);
                        return;
                    }

                    // Each successful connection gets its own receive thread bound to this socket;
                    // it is a background thread, so it does not keep the process alive.
                    new Thread(() => Receive(socket)) { IsBackground = true }.Start();
                    if (Connected != null)
                        Connected(this, EnipServicePhysicalEventArgs.Empty);
                }, null);
        }

        public void Disconnect()
        {
            Socket socket = _socket;
            _socket = null;
            if (socket != null)
                socket.Close();
        }

        public void Send(byte[] data)
        {
            Socket socket = _socket;
            // The packet is stored before the connection check, so Resend can repeat it even if
            // this send was skipped.
            _lastPacketSent = data;
            if (socket == null || !socket.Connected)
                return;

            try
            {
                socket.Send(data);
            }
            catch (SocketException)
            {
                OnConnectionFailed(socket);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Resend()
        {
            if (_lastPacketSent != null)
                Send(_lastPacketSent);
        }

        private void Receive(Socket socket)
        {
            var buffer = new byte[1024];
            try
            {
                int count;
                // Receive returns 0 when the peer closes; that and the caught exceptions all lead
                // to OnConnectionFailed.
                while ((count = socket.Receive(buffer)) > 0)
                {
                    // Each chunk is copied to an array of its exact length, because the receive
                    // buffer is reused.
                    var data = new byte[count];
                    Array.Copy(buffer, data, count);
                    if (DataReceived != null)
                        DataReceived(this, new EnipServicePhysicalEventArgs(data));
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            OnConnectionFailed(socket);
        }

        // Сообщает о разрыве, если соединение закрыто не методом Disconnect
        private void OnConnectionFailed(Socket socket)
        {
            // _socket is cleared only if it still holds this socket, which allows one report per
            // connection even when Send and Receive fail together.
            if (Interlocked.CompareExchange(ref _socket, null, socket) != socket)
                return;
            socket.Close();
            if (ConnectionFailed != null)
                ConnectionFailed(this, EnipServicePhysicalEventArgs.Empty);
        }
    }
}
