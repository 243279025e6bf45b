using System;
using System.Text;
using System.Net.Sockets;

namespace com.alrino.morse {
    /// <summary>
    /// Holds at most one connection at a time.
    /// </summary>
    public class TcpSender:IDisposable {
        private int _tcpPort;           // tcp port to send
        private string _destAddress;    // tcp dest addr
        private TcpClient _tcpClient;           // tcp client
        private NetworkStream _tcpStream;       // connection stream

        public TcpSender() { }
        /// <summary>
        /// tcp port
        /// </summary>
        public int port {
            get { return _tcpPort; }
            set { _tcpPort = value; }
        }
        /// <summary>
        /// dest Address
        /// </summary>
        public string destAddress {
            get { return _destAddress; }
            set { _destAddress = value; }
        }
        /// <summary>
        /// start tcp sending
        /// </summary>
        public void start() {
            // Connects only when no client exists, so a repeated start keeps the open connection;
            // after stop clears the client, start connects again to the current address and port.
            if (_tcpClient == null) {
                // tcp connection socket
                _tcpClient = new TcpClient(_destAddress, _tcpPort);
                // sender handle
                _tcpStream = _tcpClient.GetStream();
            }
        }
        /// <summary>
        /// stop tcp sending
        /// </summary>
        public void stop() {
            // close stream
            if (_tcpStream != null) {
                _tcpStream.Close();
                _tcpStream.Dispose();
            }
            // close socket
            if (_tcpClient != null) {
                _tcpClient.Close();
                // Clearing the client lets the next start reconnect and makes a repeated stop or
                // Dispose skip the close.
                _tcpClient = null;
            }
        }
        /// <summary>
        /// send a msg
        /// </summary>
        public void send( string msg) {
            // Uses msg.Length as the byte count, which matches ASCII output since each char
            // becomes one byte. Throws if start was never called.
            _tcpStream.Write(Encoding.ASCII.GetBytes(msg), 0, msg.Length);
        }
        // dispose method
        public void Dispose() {
            stop();
        }
    }
}
