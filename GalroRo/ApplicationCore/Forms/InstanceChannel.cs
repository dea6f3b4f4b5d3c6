using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using GalroRo.Interior.Logging;

namespace GalroRo.ApplicationCore.Forms
{
    /// <summary>
    /// Hands the arguments of a later launch to the running instance of a program on this machine.
    /// The first instance holds a lock on "&lt;name&gt;.instance.lock" in the user data folder and
    /// listens on a loopback TCP port, which it writes with a random key to "&lt;name&gt;.instance.port";
    /// a later launch finds the lock taken, reads the port file and sends the key and its
    /// arguments.
    /// </summary>
    internal sealed class InstanceChannel : IDisposable
    {
        #region Fields

        private const int TimeoutMilliseconds = 5000;

        private FileStream _fsLock;
        private string _strPortFile;
        private string _strKey = Guid.NewGuid().ToString("N");
        private TcpListener _tlListen;
        private Action<string[]> _actReceived;

        #endregion

        #region Constructors

        private InstanceChannel(FileStream fsLock, string strPortFile)
        {
            _fsLock = fsLock;
            _strPortFile = strPortFile;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes this process the running instance; null when another process already is.
        /// </summary>
        internal static InstanceChannel Claim(string strFolder, string strName)
        {
            Directory.CreateDirectory(strFolder);

            FileStream fsLock = new FileStream(Path.Combine(strFolder, strName + ".instance.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

            try
            {
                fsLock.Lock(0, 1);
            }
            catch (IOException)
            {
                fsLock.Dispose();
                return null;
            }
            return new InstanceChannel(fsLock, Path.Combine(strFolder, strName + ".instance.port"));
        }

        /// <summary>
        /// Starts accepting later launches; <paramref name="actReceived"/> gets their arguments on
        /// a background thread.
        /// </summary>
        internal void Listen(Action<string[]> actReceived)
        {
            Thread thListen = new Thread(Listen_Loop);

            _actReceived = actReceived;
            _tlListen = new TcpListener(IPAddress.Loopback, 0);
            _tlListen.Start();

            // Written aside and moved into place, so a reader never sees half a file.
            File.WriteAllText(_strPortFile + ".tmp", ((IPEndPoint)_tlListen.LocalEndpoint).Port + "\n" + _strKey);
            if (File.Exists(_strPortFile))
            {
                File.Delete(_strPortFile);
            }
            File.Move(_strPortFile + ".tmp", _strPortFile);

            thListen.IsBackground = true;
            thListen.Name = "Instance channel";
            thListen.Start();
        }

        /// <summary>
        /// Sends <paramref name="astrArgs"/> to the running instance. It waits up to ten seconds
        /// for an instance that is still starting; false when none took them.
        /// </summary>
        internal static bool Forward(string strFolder, string strName, string[] astrArgs)
        {
            string strPortFile = Path.Combine(strFolder, strName + ".instance.port");

            for (int iTry = 0; iTry < 100; iTry++)
            {
                try
                {
                    string[] astrInfo = File.ReadAllText(strPortFile).Split('\n');

                    using (TcpClient tcSend = new TcpClient())
                    {
                        tcSend.Connect(IPAddress.Loopback, int.Parse(astrInfo[0]));
                        tcSend.ReceiveTimeout = TimeoutMilliseconds;
                        tcSend.SendTimeout = TimeoutMilliseconds;

                        NetworkStream nsSend = tcSend.GetStream();
                        BinaryWriter bwSend = new BinaryWriter(nsSend, Encoding.UTF8);

                        bwSend.Write(astrInfo[1]);
                        bwSend.Write(astrArgs.Length);
                        foreach (string strArg in astrArgs)
                        {
                            bwSend.Write(strArg);
                        }
                        bwSend.Flush();
                        return new BinaryReader(nsSend, Encoding.UTF8).ReadBoolean();
                    }
                }
                catch (Exception)
                {
                    // No port file yet, or a stale one: the instance may still be starting.
                }
                Thread.Sleep(100);
            }
            return false;
        }

        private void Listen_Loop()
        {
            while (true)
            {
                TcpClient tcReceive;

                try
                {
                    tcReceive = _tlListen.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }

                try
                {
                    using (tcReceive)
                    {
                        tcReceive.ReceiveTimeout = TimeoutMilliseconds;
                        tcReceive.SendTimeout = TimeoutMilliseconds;

                        NetworkStream nsReceive = tcReceive.GetStream();
                        BinaryReader brReceive = new BinaryReader(nsReceive, Encoding.UTF8);

                        if (brReceive.ReadString() == _strKey)
                        {
                            string[] astrArgs = new string[brReceive.ReadInt32()];

                            for (int iArg = 0; iArg < astrArgs.Length; iArg++)
                            {
                                astrArgs[iArg] = brReceive.ReadString();
                            }
                            new BinaryWriter(nsReceive).Write(true);
                            _actReceived(astrArgs);
                        }
                    }
                }
                catch (Exception exReceive)
                {
                    Logging.WriteError("Receiving the arguments of a later launch", exReceive);
                }
            }
        }

        /// <summary>
        /// Stops listening and gives up the running-instance lock.
        /// </summary>
        public void Dispose()
        {
            if (_tlListen != null)
            {
                _tlListen.Stop();
                _tlListen = null;
                try
                {
                    File.Delete(_strPortFile);
                }
                catch (IOException)
                {
                }
            }
            if (_fsLock != null)
            {
                _fsLock.Dispose();
                _fsLock = null;
            }
        }

        #endregion
    }
}
