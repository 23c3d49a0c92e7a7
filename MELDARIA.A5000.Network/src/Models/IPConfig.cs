/*
 * Discovers and reconfigures A-5000 units over UDP broadcast on port 35286. Each static request
 * (Search, Write, Ctrl) builds a short-lived instance that binds a broadcast-enabled socket to one
 * local NIC, starts a 5000 ms timer and broadcasts one packet. OnReceive parses replies by command
 * ID, command byte and exact length, and queues results onto the dispatcher captured at request
 * time; OnTimeout passes null to the same callback instead. Both paths end in DeleteResource,
 * which closes the timer and the socket. Search results gather in the shared static UnitList, and
 * ChangeIp writes back the entries flagged IsUpdated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Threading;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Network.Common;
using MELDARIA.A5000.Network.Views;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections;

namespace MELDARIA.A5000.Network.Models
{
	internal class IPConfig : IDisposable
	{
		/// <summary>
		/// ネットワーク設定リスト
		/// </summary>
		internal static readonly ObservableCollection<TOAIPCFG> UnitList = new ObservableCollection<TOAIPCFG>();

		/// <summary>
		/// 送信ポート番号
		/// </summary>
		const ushort TargetPortNo = 35286;

		/// <summary>
		/// 送信バージョン
		/// </summary>
		const ushort VersionNo = 0x0100;

		/// <summary>
		/// コマンドスタートID
		/// </summary>
		const uint CmdIdentifer = 0x9F38A581;

		/// <summary>
		/// 送信：検索要求
		/// </summary>
		const byte CmndSearch = 0x90;
		/// <summary>
		/// 送信：ネットワーク設定書き込み要求
		/// </summary>
		const byte CmndWrite = 0xA0;
		/// <summary>
		/// 送信：ネットワーク設定書き込み制御要求
		/// </summary>
		const byte CmndCtrl = 0xB0;

		/// <summary>
		/// 受信：検索応答
		/// </summary>
		const byte RespSearch = 0x91;
		/// <summary>
		/// 受信：ネットワーク設定書き込み応答
		/// </summary>
		const byte RespWrite = 0xA1;
		/// <summary>
		/// 受信：ネットワーク設定書き込み制御応答
		/// </summary>
		const byte RespCtrl = 0xB1;

		/// <summary>
		/// 送信長さ：検索要求
		/// </summary>
		const int TxSearchLen = 9;
		/// <summary>
		/// 送信長さ：ネットワーク設定書き込み要求
		/// </summary>
		const int TxWriteLen = 102;
		/// <summary>
		/// 送信長さ：ネットワーク設定書き込み制御要求
		/// </summary>
		const int TxCtrlLen = 16;

		/// <summary>
		/// 受信長さ：検索応答
		/// </summary>
		const int RxSearchLen = 134;
		/// <summary>
		/// 受信長さ：ネットワーク設定書き込み応答
		/// </summary>
		const int RxWriteLen = 14;
		/// <summary>
		/// 受信長さ：ネットワーク設定書き込み制御応答
		/// </summary>
		const int RxCtrlLen = 15;

		/// <summary>
		/// 応答タイムアウト
		/// </summary>
		const int resTimeout = 5000;
		/// <summary>
		/// UDPエラー通知応答
		/// </summary>
		const int reportTimeout = 5000;

		/// <summary>
		/// UDP socket bound to the request's NIC on an ephemeral port; replies are received on that
		/// same socket.
		/// </summary>
		private Socket sock;
		/// <summary>
		/// Any-address endpoint handed to BeginReceiveFrom and EndReceiveFrom through a local copy;
		/// the sender address written into that copy is never read.
		/// </summary>
		private IPEndPoint ipRxEndPoint;
        /// <summary>
        /// サービディスパッチャイベントのセットとコール用
        /// </summary>
		private Dispatcher callbackDispatcher;

		/// <summary>
		/// Only one of these three is set per instance, by the static method that created it;
		/// OnTimeout checks them in this order to decide which one receives null.
		/// </summary>
		private Action<TOAIPCFG> searchCallback;
		private Action<TOAIPWRIACK> writeCallback;
		private Action<TOAIPCTRLACK> ctrlCallback;

		/// <summary>
		/// Timer id 1 drives the response timeout. DeleteResource sets it to null, and OnReceive
		/// reads null as "this instance is finished".
		/// </summary>
		private TimerHelper thTimeout;

        /// <summary>
        /// IP設定情報の検索を行います
        /// </summary>
        /// <param name="ipNIC">送信NIC IPアドレス</param>
        /// <param name="callback">検索結果通知コールバック
        /// 引数としてIP設定情報(TOAIPCFG型)を取る関数を渡してください</param>
		internal static void Search(IPAddress ipNIC, Action<TOAIPCFG> callback)
		{
			IPConfig ip = null;
			try
			{
                // Entries whose MACAddress is zero are kept across a new search. All others are
                // dropped and come back only if they answer again.
                List<TOAIPCFG> unitSearchRst = UnitList.Where(item => item.MACAddress == 0x0).ToList<TOAIPCFG>();
				
				UnitList.Clear();
				
				foreach (var unit in unitSearchRst)
				{
					UnitList.Add(unit);
				}

				// If the constructor throws, it has already disposed itself, so ip stays null and
				// the catch below only logs.
				ip = new IPConfig(ipNIC);
				// Replies arrive on socket threads, so the callback and UnitList updates are
				// queued onto the dispatcher of the calling thread, captured here.
				ip.callbackDispatcher = Dispatcher.CurrentDispatcher;
				ip.searchCallback = callback;

				byte[] buf = CreateQueryPacket(ipNIC);
				IPEndPoint ipTxEndPoint = new IPEndPoint
					(IPAddress.Broadcast, TargetPortNo);

				// The 5000 ms window starts here. Each search reply restarts it, so the search
				// ends 5 s after the last reply.
				ip.thTimeout.Start(1, resTimeout);
				// Sent to the limited broadcast address, which works only because the constructor
				// enabled the Broadcast socket option.
				ip.sock.SendTo(buf, ipTxEndPoint);
				// ブロードキャスト送信検索パケット
			}
			catch (Exception ex)
			{
				if (ip != null) { ip.Dispose(); }
				LoggingHelper.ErrorLog(ex);
			}
		}

        /// <summary>
        /// IP設定情報の変更を行います。
        /// Search()で検索結果を取得し、
        /// 変更したいTOAIPCFGオブジェクトのIsUpdatedプロパティをTrueにして
        /// ChangeIp()を呼んでください。
        /// </summary>
		internal static void ChangeIp()
		{
			// Each flagged unit gets its own Write with its own socket and timer, so the writes
			// run side by side. IsUpdated is not cleared here.
			List<TOAIPCFG> unitList =
				UnitList.Where(item => item.IsUpdated == true).ToList<TOAIPCFG>();
			
			unitList.ForEach(unit =>
				{
					// ネットワーク設定書き込み要求 + タイムアウトタイマー
					Write(unit, ChangeIpWriteAck);
				});
		}
		private static void ChangeIpWriteAck(TOAIPWRIACK meldariaIPWRIACK)
		{
			
			try
			{
								
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// ネットワーク設定書き込み要求
		/// </summary>
		/// <param name="cfg"></param>
		/// <param name="callback"></param>
		private static void Write(TOAIPCFG cfg, Action<TOAIPWRIACK> callback)
		{
			IPConfig ip = null;
			try
			{
				// Binds to cfg.LocalAddress, the same address that CreateWritePacket folds into
				// the checksum.
				ip = new IPConfig(cfg.LocalAddress);
				ip.callbackDispatcher = Dispatcher.CurrentDispatcher;
				ip.writeCallback = callback;

				// ネットワーク設定書き込み要求
				byte[] buf = CreateWritePacket(cfg);
				IPEndPoint ipTxEndPoint = new IPEndPoint
					(IPAddress.Broadcast, TargetPortNo);

				ip.thTimeout.Start(1, resTimeout);
				ip.sock.SendTo(buf, ipTxEndPoint);
			}
			catch (Exception ex)
			{
				if (ip != null) { ip.Dispose(); }
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// ネットワーク設定書き込み制御要求
		/// </summary>
		/// <param name="ipNIC"></param>
		/// <param name="ctrl"></param>
		/// <param name="callback"></param>
		private static void Ctrl(IPAddress ipNIC, TOAIPCTRLACK ctrl, Action<TOAIPCTRLACK> callback)
		{
			IPConfig ip = null;
			try
			{
				ip = new IPConfig(ipNIC);
				ip.callbackDispatcher = Dispatcher.CurrentDispatcher;
				// ctrl supplies only the outgoing payload through CreateCtrlPacket; the reply is
				// parsed into a new TOAIPCTRLACK.
				ip.ctrlCallback = callback;

				// ネットワーク設定書き込み制御要求
				byte[] buf = CreateCtrlPacket(ipNIC, ctrl);
				IPEndPoint ipTxEndPoint = new IPEndPoint
					(IPAddress.Broadcast, TargetPortNo);

				ip.thTimeout.Start(1, resTimeout);
				ip.sock.SendTo(buf, ipTxEndPoint);
			}
			catch (Exception ex)
			{
				if (ip != null) { ip.Dispose(); }
				LoggingHelper.ErrorLog(ex);
			}
		}
		/// <summary>
		/// Resolves the machine's own host name and keeps only IPv4 addresses. Returns null if
		/// resolution throws. The Where is lazy, so the filter runs when the caller enumerates the
		/// result.
		/// </summary>
		internal static IEnumerable<IPAddress> EnumLocalAddress()
		{
			try
			{
				IPAddress[] localIPList = Dns.GetHostAddresses(Dns.GetHostName());
                return localIPList.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork);
			}
            catch
            {
                return null;
            }
		}
		/// <summary>
		/// Returns false for a host part that is all zeros under the mask, for a loopback address
		/// or for a first octet of 224 and above. It also returns false when any step throws.
		/// </summary>
		internal static bool CheckIPAddress(IPAddress host, IPAddress mask)
		{
			try
			{
				long ipValue = IPSettingDlg.GetValueOfIPAddress(host);
				long subnet = IPSettingDlg.GetValueOfIPAddress(mask);

				// SubnetMask値のチェック
				if ((ipValue & ~subnet) == ~subnet) { return false; }
				if ((ipValue & ~subnet) == 0) { return false; }


				// Hostアドレス値のチェック
				byte[] addr = host.GetAddressBytes();
				// Class A~C
				if (addr[0] == 127) { return false; }
				// The range from 224 upward covers multicast (class D) and reserved class E
				// addresses.
				if (addr[0] >= 224) { return false; }

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		private IPConfig(IPAddress ipNIC)
		{
			try
			{
                // Timer id 1 is registered with OnTimeout before the socket exists, so the static
                // callers can Start it right after construction.
                thTimeout = new TimerHelper();

				thTimeout.RegisterTimer(1, OnTimeout);

				ipRxEndPoint = new IPEndPoint(0, 0);
				IPEndPoint ipNICEndPoint = new IPEndPoint(ipNIC, 0);

				sock = new Socket(AddressFamily.InterNetwork,
					SocketType.Dgram, ProtocolType.Udp);
				// Broadcast must be enabled for SendTo to the broadcast endpoint to work. Port 0
				// lets the OS choose the local port.
				sock.SetSocketOption
					(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
				sock.Bind(ipNICEndPoint);

				// The 1024-byte buffer is larger than any expected reply, the largest being 134
				// bytes, and the same SockState is reused for every receive.
				SockState so = new SockState( sock, 1024);
				EndPoint ep = ipRxEndPoint;
				// Receiving starts before the static caller sends its request, and OnReceive
				// re-arms it after each datagram.
				sock.BeginReceiveFrom
				(
					so.GetBuffer(),
					0,
					so.GetBufferSize(),
					SocketFlags.None,
					ref ep,
					OnReceive,
					so
				);
			}
			catch
			{
				// Releases whatever has been created so far and rethrows to the static caller,
				// whose catch logs the error.
				this.Dispose();
				throw;
			}
		}
		/// <summary>
		/// Fallback release when Dispose is never called. DeleteResource may run repeatedly because
		/// it nulls each field after closing it.
		/// </summary>
		~IPConfig()
		{
			Dispose();
		}

		public void Dispose()
		{
			DeleteResource();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Shared by every ending path: reply, timeout, error and Dispose. Each field is closed
		/// once and then nulled, so later calls do nothing.
		/// </summary>
		private void DeleteResource()
		{
			if (thTimeout != null)
			{
				thTimeout.Close();
				thTimeout = null;
			}
			if (sock != null)
			{
				sock.Close();
				sock = null;

			}
		}

		/// <summary>
		/// 非同期受信処理
		/// </summary>
		/// <param name="ar"></param>
		private void OnReceive(IAsyncResult ar)
		{
			try
			{
				SockState so = ar.AsyncState as SockState;
				Socket sockListen = so.GetSocket();

				// Closing the socket in DeleteResource completes the pending receive; returning
				// here avoids calling EndReceiveFrom on the closed socket.
				if (thTimeout == null)
				{
					// 終了後、念のため
					return;
				}

				EndPoint ep = ipRxEndPoint;
				int bytesRead = sockListen.EndReceiveFrom(ar, ref ep);
				if (bytesRead >= 1)
				{
                    // The datagram is copied out because the next receive, armed right below,
                    // reuses so's buffer. Re-arming keeps further replies flowing, since several
                    // units can answer one broadcast.
                    byte[] buf = new byte[bytesRead];
					Array.Copy(so.GetBuffer(), 0, buf, 0, bytesRead);

					//------------------
					// 次のデータ受信要求
					//------------------
                    sockListen.BeginReceiveFrom(
						so.GetBuffer(),
						0,
						so.GetBufferSize(),
						SocketFlags.None,
						ref ep,
						OnReceive,
						so);

					// 受信バイト数から、送信したデータ長さが分からないので
					// 受信データのコマンドIDを見る
					if (BitConverter.IsLittleEndian)
					{
						// Bytes 0–3 hold the command ID in big-endian order. They are reversed in
						// place, so on little-endian hosts buf reaches the TOAIPCFG and ACK
						// constructors with those four bytes reversed.
						Array.Reverse(buf, 0, 4);
					}
					uint cmdID = BitConverter.ToUInt32(buf, 0);
					if (cmdID == CmdIdentifer)
					{
						// Byte 6 is the command byte. Each reply type must also have its exact
						// length; otherwise break falls through to the exception below.
						switch (buf[6])
						{
							case RespSearch:
								if (bytesRead != RxSearchLen) break;

								IPEndPoint localEndPoint =
									(sockListen.LocalEndPoint as IPEndPoint);

								// The reply is stored together with the address of the local NIC
								// it arrived on.
								TOAIPCFG cfg = new TOAIPCFG(localEndPoint.Address, buf);

								// 受信したデータがTOA A-5000向けだったならば
								if (cfg.ModelName == "A-5000")
								{
									// UnitList is an ObservableCollection, so the add is queued on
									// the dispatcher. It is queued before the callback at the same
									// priority, so the callback runs after the unit is already in
									// the list.
									Action addMethod = () =>
										{ UnitList.Add(cfg); };

									this.callbackDispatcher.BeginInvoke(
										DispatcherPriority.Normal, addMethod);

									callbackDispatcher.BeginInvoke(
										DispatcherPriority.Normal,
										searchCallback,
										cfg);
								}

								// Every search reply, even one from another model, restarts the
								// timer. When 5000 ms pass with no reply, OnTimeout passes null to
								// searchCallback.
								if (thTimeout != null)
								{
									// 応答受信後、再度OnTimeoutを受ける
									thTimeout.Start(1, reportTimeout);
								}
								return;

							case RespWrite:
								if (bytesRead != RxWriteLen) { break; }

								TOAIPWRIACK meldariaIPWRIACK = new TOAIPWRIACK(buf);
								callbackDispatcher.BeginInvoke(
									DispatcherPriority.Normal,
									writeCallback,
									meldariaIPWRIACK);
								// A write or control exchange expects a single reply, so the
								// instance is released straight after the callback is queued.
								DeleteResource();
								return;

							case RespCtrl:
								if (bytesRead != RxCtrlLen) { break; }

								TOAIPCTRLACK resCtrl = new TOAIPCTRLACK(buf);
								callbackDispatcher.BeginInvoke(
									DispatcherPriority.Normal,
									ctrlCallback,
									resCtrl);
								DeleteResource();
								return;
						}
					}
				}
				// Reached for an empty datagram, a wrong command ID, an unknown command byte or a
				// wrong length. The catch then releases the instance without queuing any callback,
				// so one stray packet also ends a search in progress.
				throw new Exception(MELDARIA.WPFHelper.Properties.Resources.MES_RECEIVEDDATA_INCORRECT + "\n");
			}
			catch (Exception ex)
			{
				DeleteResource();
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// Passes null to whichever callback this instance carries, with search taking precedence,
		/// to signal that no further reply is coming. It then releases the instance.
		/// </summary>
		private void OnTimeout(object sender, EventArgs e)
		{
			try
			{
				if (searchCallback != null)
				{
					callbackDispatcher.BeginInvoke(DispatcherPriority.Normal,
						searchCallback, null);
				}
				else
				{
					if (writeCallback != null)
					{
						callbackDispatcher.BeginInvoke(DispatcherPriority.Normal,
							writeCallback, null);
					}
					else if (ctrlCallback != null)
					{
						callbackDispatcher.BeginInvoke(DispatcherPriority.Normal,
							ctrlCallback, null);
					}
				}

				DeleteResource();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// Puts the 4 NIC address bytes in front of the first nLength bytes of aryData and folds
		/// them into 16 bits. The address bytes count twice: once in the seed sum and again in the
		/// loop.
		/// </summary>
		private static ushort CalcMagicNumber(
			IPAddress ipNICLocal, byte[] aryData, int nLength)
		{
			// ipNICLocal + UDPメッセージ
			byte[] aryCalc = new byte[nLength + 4];
			Array.Copy(ipNICLocal.GetAddressBytes(), 0, aryCalc, 0, 4);
			Array.Copy(aryData, 0, aryCalc, 4, nLength);

			uint nAdd = Convert.ToUInt32(
				aryCalc[0] + aryCalc[1] + aryCalc[2] + aryCalc[3]);
			// Evaluates as (nAdd * 11035 + x) & 0xFFFF because + binds tighter than &. nAdd stays
			// at or below 0xFFFF after the first step, so the product fits in a uint. Example:
			// address bytes summing to 11 with a first byte of 10 give 11*11035+10 = 121395, which
			// masks to 55859.
			foreach (byte x in aryCalc) { nAdd = nAdd * 11035u + x & 0xFFFF; }

			return Convert.ToUInt16(nAdd);
		}

		/// <summary>
		/// ブロードキャスト送信検索パケット
		/// </summary>
		/// <param name="ipNICLocal"></param>
		/// <returns></returns>
		private static byte[] CreateQueryPacket(IPAddress ipNICLocal)
		{
			// Layout: bytes 0–3 hold the command ID and bytes 4–5 the version, both big-endian.
			// Byte 6 is the command, and bytes 7–8 hold the big-endian checksum over bytes 0–6.
			byte[] buf = new byte[TxSearchLen];
			byte[] aryCommand = BitConverter.GetBytes(CmdIdentifer);
			byte[] aryVersion = BitConverter.GetBytes(VersionNo);

			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(aryCommand);
				Array.Reverse(aryVersion);
			}

			Array.Copy(aryCommand, 0, buf, 0, aryCommand.Length);
			Array.Copy(aryVersion, 0, buf, 4, aryVersion.Length);

			buf[6] = CmndSearch;

			ushort crc16 = CalcMagicNumber(ipNICLocal, buf, 7);
			byte[] aryCRC16 = BitConverter.GetBytes(crc16);
			if (BitConverter.IsLittleEndian) { Array.Reverse(aryCRC16); }

			Array.Copy(aryCRC16, 0, buf, 7, aryCRC16.Length);
			return buf;
		}

		/// <summary>
		/// ネットワーク設定書き込み要求
		/// </summary>
		/// <param name="cfg"></param>
		/// <returns></returns>
		private static byte[] CreateWritePacket(TOAIPCFG cfg)
		{
			byte[] buf = new byte[TxWriteLen];
			byte[] CommandID = BitConverter.GetBytes(CmdIdentifer);
			byte[] VersionCD =
				BitConverter.GetBytes(VersionNo);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(CommandID);
				Array.Reverse(VersionCD);
			}
			Array.Copy(CommandID, 0, buf, 0, CommandID.Length);
			Array.Copy(VersionCD, 0, buf, 4, VersionCD.Length);

			buf[6] = CmndWrite;

			byte[] aryData = cfg.CreateWritePacket();
			Array.Copy(aryData, 0, buf, 7, aryData.Length);

			// The payload sits in bytes 7–99. The checksum covers bytes 0–99 and is written at
			// 100–101, over anything a longer payload placed there.
			ushort crc16 = CalcMagicNumber(cfg.LocalAddress, buf, buf.Length - 2);
			byte[] aryCRC16 = BitConverter.GetBytes(crc16);
			if (BitConverter.IsLittleEndian) { Array.Reverse(aryCRC16); }

			Array.Copy(aryCRC16, 0, buf, 100, aryCRC16.Length);

			return buf;
		}

		/// <summary>
		/// ネットワーク設定書き込み制御要求
		/// </summary>
		/// <param name="ipNICLocal"></param>
		/// <param name="ctrl"></param>
		/// <returns></returns>
		private static byte[] CreateCtrlPacket(IPAddress ipNICLocal, TOAIPCTRLACK ctrl)
		{
			byte[] buf = new byte[TxCtrlLen];
			byte[] aryCommand = BitConverter.GetBytes(CmdIdentifer);
			byte[] aryVersion = BitConverter.GetBytes(VersionNo);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(aryCommand);
				Array.Reverse(aryVersion);
			}
			Array.Copy(aryCommand, 0, buf, 0, aryCommand.Length);
			Array.Copy(aryVersion, 0, buf, 4, aryVersion.Length);

			buf[6] = CmndCtrl;

			byte[] aryData = ctrl.CreateCtrlPacket();
			Array.Copy(aryData, 0, buf, 7, aryData.Length);

			// The payload must fit in bytes 7–13. The checksum over bytes 0–13 goes at 14–15.
			ushort crc16 = CalcMagicNumber(ipNICLocal, buf, buf.Length - 2);
			byte[] aryCRC16 = BitConverter.GetBytes(crc16);
			if (BitConverter.IsLittleEndian) { Array.Reverse(aryCRC16); }

			Array.Copy(aryCRC16, 0, buf, 14, aryCRC16.Length);

			return buf;
		}
	}
}
