// Stand-in for the commercial Rebex file server, which is not served here. It holds only the
// members that SFTPServer's SftpServer calls. Start really listens on the bound TCP port, so the
// port is taken and a second server on it fails to start, and Stop frees it; it keeps the users
// it is given. It speaks no SSH or SFTP and serves no files.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Rebex.Net
{
    public enum FileServerProtocol
    {
        Sftp
    }

    public class FileServerUser
    {
        private readonly string name;
        private readonly string password;
        private readonly string rootPath;
        private readonly bool readOnly;

        public FileServerUser(string name, string password, string rootPath, bool readOnly)
        {
            this.name = name;
            this.password = password;
            this.rootPath = rootPath;
            this.readOnly = readOnly;
        }
    }

    public class FileServer
    {
        private TcpListener listener;
        private int port;

        public FileServer()
        {
            Users = new List<FileServerUser>();
        }

        public List<FileServerUser> Users { get; private set; }

        public bool IsRunning
        {
            get { return listener != null; }
        }

        public void Bind(int port, FileServerProtocol protocol)
        {
            this.port = port;
        }

        public void Start()
        {
            TcpListener newListener = new TcpListener(IPAddress.Any, port);
            newListener.Start();
            listener = newListener;
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
        }
    }
}
