using System;
using System.Net;
using MELDARIA.WPFHelper;
using System.Windows.Threading;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// 통신을 담담하는 객체입니다.
    /// </summary>
    public abstract class DataCommManagerBase
    {
        /// <summary>데이터 패킷의 최대 길이</summary>
        protected const int DATA_PACKET_MAX_SIZE = 1024;
        /// <summary>데이터 수신 버퍼의 길이 - Data Packet의 최대길이보다 커야 버퍼오버플로우가 되지 않습니다다.</summary>
        protected const int DATA_RECEIVE_BUFFER_SIZE = 8192;
        /// <summary>CMD_ID(2byte) + 전체길이(2byte)</summary>
        protected const int DATA_PACKET_HEADER_SIZE = sizeof(short) * 2;
        #region Private Data Member

        /// <summary>클라이언트 접속 객체</summary>
        private TCPAsyncClient _TCPClient;
        #endregion
        #region Sub Class Method
        /// <summary>연결결과 이벤트</summary>
        protected abstract void NotifyOnConnect(bool bSuccess);
        /// <summary>연결 해제 이벤트</summary>
        protected abstract void NotifyOnDisconnect();
        /// <summary>접속이 끊켰을 때 이벤트</summary>
        protected abstract void NotifyOnClose();
        /// <summary>메시지 수신 이벤트</summary>
        protected abstract void NotifyOnReceive(FIFOQueue fq);
        #endregion
        /// <summary>데이터 수신 큐</summary>
        private FIFOQueue _ReceiveQueue = new FIFOQueue(DATA_RECEIVE_BUFFER_SIZE);
        /// <summary>타임아웃 타이머</summary>
        protected TimerHelper _TimeoutTimer = new TimerHelper();
        /// <summary>연결 해제 확인 타이머</summary>
        protected TimerHelper _TimeoutDisconnectTimer =  new TimerHelper();
        
        /// <summary>생성자</summary>
        public DataCommManagerBase(int nPortNo)
        {
            try
            {
                IsDisconnected = true;
                PortNo = nPortNo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrowing with "throw ex" resets the stack trace to this line, so the logged
                // exception is the only record of where it started.
                throw ex;
            }
        }
        /// <summary>객체 소멸</summary>
        protected virtual void DeleteResource()
        {
            try
            {
                // The queue is cleared before the client is dropped, so bytes from the old session
                // never reach the next one.
                _ReceiveQueue.Clear();
                if (_TimeoutDisconnectTimer != null)
                {
                    // Stopping timer 1 here keeps a pending disconnect timeout from calling
                    // ForceClose again after the session is already gone.
                    _TimeoutDisconnectTimer.Stop(1);
                }
                
                if (_TCPClient != null)
                {
                    // After Close the field is set to null, which makes NewConnectionReady true
                    // and makes OnClose ignore late callbacks from this client.
                    _TCPClient.Close();
                    _TCPClient = null;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>소켓 연결 여부</summary>
        public bool Connected
        {
            // Connected is false both when there is no client and when the client exists but its
            // socket is no longer connected.
            get { return _TCPClient != null && _TCPClient.Connected; }
        }
        /// <summary>신규 연결 가능 여부 -> 세션에 아예 소속되어 있지 않은 상태</summary>
        public bool NewConnectionReady
        {
            // Ready only when no client object exists at all; a client that is still closing makes
            // this false even if Connected is false.
            get { return _TCPClient == null; }
        }

        /// <summary>접속할 서버 주소(IP)</summary>
        public IPAddress TargetIPAddress
        {
            get; set;
        }
        /// <summary>접속할 서버 포트 번호</summary>
        public int PortNo
        {
            get; private set;
        }
        /// <summary>연결이 끊겼는지 여부</summary>
        public bool IsDisconnected
        {
            get; protected set;
        }
        /// <summary>클라이언트 접속 객체</summary>
        protected TCPAsyncClient TCPClient
        {
            get { return _TCPClient; }
        }
        /// <summary>리시브 버퍼 사이즈</summary>
        public int ReceiveBufferSize
        {
            get { return DATA_RECEIVE_BUFFER_SIZE; }
        }

        /// <summary>GUI 객체의 Dispatcher(쓰레드)</summary>
        protected Dispatcher DispatcherForGUI
        {
            // CurrentDispatcher belongs to whichever thread reads this property, so it is the GUI
            // dispatcher only when read on the GUI thread.
            get { return Dispatcher.CurrentDispatcher; }   
        }
        #region Internal Data Method
        /// <summary>접속 시작 (결과는 NotifyOnConnect로 통지)</summary>
        public bool BeginConnect()
        {
            try
            {
                if (!NewConnectionReady)
                {
                    return false;
                }
                _ReceiveQueue.Clear();
                IsDisconnected = false;
                _TCPClient = new TCPAsyncClient(OnConnect, OnReceive, OnClose);
                _TCPClient.BeginConnect(TargetIPAddress, PortNo);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                DeleteResource();
                IsDisconnected = true;
                return false;
            }
        }
        /// <summary>접속 결과</summary>
        private void OnConnect(TCPAsyncClient client, bool bSuccess)
        {
            try
            {
                if (_TCPClient != client)
                {
                    return;
                }
                if (!bSuccess)
                {
                    // A failed client reports no close, so it is dropped here to allow the next BeginConnect.
                    DeleteResource();
                    IsDisconnected = true;
                }
                NotifyOnConnect(bSuccess);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>연결 해제 Timeout</summary>
        protected virtual void OnDisconnectTimeout(object sender, EventArgs e)
        {
            try
            {
                ForceClose();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>연결 해제</summary>
        public virtual void Disconnect(bool bNormalDisconnect)
        {
            if (_TCPClient != null && _TCPClient.Connected)
            {
                // IsDisconnected is set before the socket is shut down, so the close that follows
                // reports NotifyOnDisconnect and not NotifyOnClose.
                IsDisconnected = true;
                _TCPClient.Disconnect();
                // If the peer never completes the shutdown, the 5000 ms timer forces the close
                // through OnDisconnectTimeout.
                SetDisconnectTimer();
            }
            else
            {
                // With no live socket there is nothing to wait for, so resources are released and
                // the close is reported at once.
                ForceClose();//수신 중단
            }
        }

        /// <summary>강제 접속 종료</summary>
        protected void ForceClose()
        {
            // Passing the current client makes the ownership check in OnClose always pass for a
            // forced close.
            OnClose(_TCPClient);
        }
        /// <summary>5초 뒤에 무응답 상태로 강제 접속 종료되는것을 확인합니다.</summary>
        protected void SetDisconnectTimer()
        {
            // The timer is started only when it is not already running, so repeated Disconnect
            // calls do not restart the 5 second wait.
            if (_TimeoutDisconnectTimer != null && _TimeoutDisconnectTimer.IsEnabled(1).Equals(false))
            {
                _TimeoutDisconnectTimer.RegisterTimer(1, OnDisconnectTimeout);
                _TimeoutDisconnectTimer.Start(1, 5000);
            }
        }
        /// <summary>접속이 끊켰을 때</summary>
        private void OnClose(TCPAsyncClient client)
        {
            try
            {
                // A callback from a client that has already been replaced or set to null is
                // ignored, so one session is never torn down twice.
                if (_TCPClient == client)
                {
                    DeleteResource();
                    // The flag is read after DeleteResource; true means a requested disconnect and
                    // false means the connection dropped on its own.
                    if (IsDisconnected)
                    {
                        NotifyOnDisconnect();
                    }
                    else
                    {
                        NotifyOnClose();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                // Runs even when the callback came from a stale client or a handler threw, leaving
                // the object in the disconnected state.
                IsDisconnected = true;
            }
        }
        //Server(Listener) : Packet Online -> GUI
        //Client : TCP Stream -> Packet -> GUI
        /// <summary> 데이터 수신 이벤트
        /// </summary>
        private void OnReceive(TCPAsyncClient client, byte[] aryReceiveData)
        {
            try
            {
                // 대량의 데이터가 연속으로 전송되면 OnReceive()함수가 여러번 발생할 수 있다.
                _ReceiveQueue.Write(aryReceiveData);
                // The whole queue is passed on, and it may hold several packets or only part of
                // one; the handler must consume only complete packets and leave the rest.
                NotifyOnReceive(_ReceiveQueue);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Any failure while buffering or parsing ends the session, because the stream
                // position can no longer be trusted.
                ForceClose(); //수신 중단
            }
        }

        protected void NotifyOnReceiveAsync(FIFOQueue fq)
        {
            try
            {
                // Exceptions are only logged here and, unlike in OnReceive, the session is not
                // closed.
                NotifyOnReceive(fq);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
