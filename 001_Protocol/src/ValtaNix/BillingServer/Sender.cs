/*
 * Queues billing requests and writes them one at a time to the connection held by the parent
 * Connector. Each send_* method builds a PROTOCOL request object and enqueues it together with its
 * command. On each call, Send either dequeues one entry when the link is up and idle, or drives
 * reconnect attempts when it is down. __send serializes a 5-byte header and the body, writes both,
 * and then either hands off to the Connector's reply check or closes the socket. _isBusy,
 * _isFinish, retryCount and the last-sent command and packet are state shared by Send, __send and
 * ReSend.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using ValtaNix;
using ValtaNix.Net;
using ValtaNix.Net.Serialization;
using System.IO;
using UnityEngine;
using System.Threading;
using ValtaNix.BillingServer.PROTOCOL;


namespace ValtaNix.BillingServer
{
	internal class Sender
	{
		Connector _parent;
		
		bool _isFinish = true;
		public struct PacketQueueInstance
		{
			public PROTOCOL.COMMAND command;
			public object packet;
			public PacketQueueInstance(PROTOCOL.COMMAND _command, object _packet)
			{
				command = _command;
				packet = _packet;
			}
		};
		/// <summary>
		/// Synchronized wrapper, so each individual Enqueue, Dequeue, Count and Clear call is
		/// serialized; the send_* methods add entries here and only Send removes them.
		/// </summary>
		Queue packetQueue = Queue.Synchronized(new Queue());

		string _serverName;
		string _serverType;
		string _serverKey;
		StatsInfo _lastStats;
		/// <summary>
		/// Recorded by __send before serializing, so ReSend can repeat the same command and packet
		/// after a failed write.
		/// </summary>
		object lastSendPacket;
		PROTOCOL.COMMAND lastSendcommand;

		private class StatsInfo
		{
			public int inPackets;
			public int outPackets;
			public int dispatched;
			public int processed;
			private DateTime _last;

			public StatsInfo()
			{
				_last = DateTime.Now;
				inPackets = 0;
				outPackets = 0;
				dispatched = 0;
				processed = 0;
			}
			
			/// <summary>
			/// Reciprocal of the seconds elapsed since construction: 10,000,000 ticks make one
			/// second, so 2 s elapsed (20,000,000 ticks) gives 0.5.
			/// </summary>
			public double Delta
			{
				get
				{
					TimeSpan delta = DateTime.Now - _last;
					return ((double)10000000 / (double)delta.Ticks);
				}
			}
		}
		
		BillingServerHandler _handler;
		
		System.Threading.Thread _thread;
		
		bool _isRun;
		/// <summary>
		/// Send sets _isBusy before writing, and __send clears it only on success; _isBusy true
		/// with _isFinish false marks a packet whose write threw and must be resent.
		/// </summary>
		bool _isBusy;
		
		string errorMessage = string.Empty;
		int retryCount;
		/// <summary>
		/// Number of reconnect attempts on the current server before Send switches server; with the
		/// one-second spacing this comes to roughly five seconds.
		/// </summary>
		readonly int retryCountMax = 5;		
		List<PROTOCOL.COMMAND> NotReturnPacketList = new List<COMMAND>();
		/// <summary>
		/// Spaces the reconnect attempts; a reset stopwatch reads 0 ms, which Send uses to
		/// recognise the first attempt.
		/// </summary>
		System.Diagnostics.Stopwatch _stopwatch_Restart = new System.Diagnostics.Stopwatch();
		
		public Sender(Connector parent, string serverName, string serverType, BillingServerHandler handler)
		{
			_parent = parent;
			_serverName = serverName.ToLower();
			_serverType = serverType.ToLower();
			_serverKey = string.Empty;
			_lastStats = new StatsInfo();
			_handler = handler;

			_stopwatch_Restart.Stop();
			_stopwatch_Restart.Reset();
			
			this.SetNotReturnPacketList();
		}
		
		public string ServerKey
		{
			get
			{
				return _serverKey;
			}
			set
			{
				_serverKey = value;
			}
		}

		private int UsedMemory
		{
			get
			{
				// Peak working set converted from bytes to KiB.
				return (int)(Process.GetCurrentProcess().PeakWorkingSet64 / 1024L);
			}
		}

		public void Send()
		{
			// Sock이 Connect 상태일때
			if (_parent.Established)
			{
				// A live connection ends any reconnect cycle, so the timer and attempt count start
				// from zero the next time the link drops.
				_stopwatch_Restart.Stop();
				_stopwatch_Restart.Reset();
				retryCount = 0;
				
				if (!_isBusy)
				{
					if (packetQueue.Count > 0)
					{
						_isBusy = true;
						_isFinish = false; 
						// Only one queued packet is written per call.
						PacketQueueInstance inst = (PacketQueueInstance)packetQueue.Dequeue();
						UnityEngine.Debug.Log(" -+-+-+-+ Send() = " + inst.command);
						__send(inst.command, inst.packet);
					}
				}
				else if (_isBusy && !_isFinish)
				{
					// The previous __send threw before clearing the flags, so the same command and
					// packet are written again.
					ReSend();
				}	
			}
			else
			{
				if (packetQueue.Count > 0 || !_isFinish)
				{
					// Connect가 끊어진 상태에서 큐에 남아있는 Packet이 있으면..
					// BillingServer에 연결 시도 >> 5회 ( 약 5초 ) 시도 후에도 연결이 안되면	
					// 현재 주소는 지우고 리스트에 있는 다른 주소로..
					if (_stopwatch_Restart.ElapsedMilliseconds == 0 && retryCount < retryCountMax)
					{
						_stopwatch_Restart.Start();
						retryCount++;
						Connector.Instance.ReStart();
					}
					else if (retryCount == retryCountMax)	{
						_stopwatch_Restart.Stop();
						_stopwatch_Restart.Reset();
						
						_parent.WriteLog(Connector.LOGTYPE.SF, string.Format("{0}", (ushort)lastSendcommand));
						_parent.WriteLog(Connector.LOGTYPE.SF, errorMessage);
						
						if (_parent.ReConnectToAnotherServer())
						{
							Connector.Instance.ReStart();
						}
						else 
						{
							packetQueue.Clear();
							_isBusy = false;
							_isFinish = true;
						}
						
						retryCount = 0;	
					}
					else if (_stopwatch_Restart.ElapsedMilliseconds/1000 >= 1)
					{
						_stopwatch_Restart.Stop();
						_stopwatch_Restart.Reset();
						_stopwatch_Restart.Start();
						retryCount++;
						Connector.Instance.ReStart();
					}	
				}
			}
		}

		public void send_CB_Verified_REQ(string ID, long UserSN, string ServerIdentify, string OTPKEY, string storeName, string itemID, int type, int value, string PurchasedData, string Signature, string FacTradeSeq)
		{
			PROTOCOL.CB_VERIFIED_REQ nfy = new PROTOCOL.CB_VERIFIED_REQ();
			nfy.HashID = ID;
			nfy.UserSN = UserSN;
			nfy.ServerIdentify = ServerIdentify;
			nfy.OTPKEY = OTPKEY;
			nfy.MarketType = storeName;
			nfy.ProductID = itemID;
			nfy.bType = type;
			nfy.bValue = value;
			nfy.Receipt = PurchasedData;
			nfy.Signature = Signature;
			nfy.FacTradeSeq = FacTradeSeq;

			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_VERIFIED_REQ, nfy));
		}
		
		public void send_CB_GetOTPKey_REQ(int Billingtype, string ID, long UserSN, string ID_Target, long TargetSN, string StoreName, string ItemID)
		{			
			PROTOCOL.CB_GETOTPKEY_REQ nfy = new PROTOCOL.CB_GETOTPKEY_REQ();
			
			nfy.BillingType = Billingtype;
			nfy.HashID = ID;
			nfy.UserSN = UserSN;
			nfy.HashID_Target = ID_Target;
			nfy.UserSN_Target = TargetSN;
			nfy.MarketType = StoreName;
			nfy.ProductID = ItemID;

			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_GETOTPKEY_REQ, nfy));
		}
		
		public void send_CB_GetPublicKey_REQ(string StoreName)
		{			
			PROTOCOL.CB_GETPUBLICKEY_REQ nfy = new PROTOCOL.CB_GETPUBLICKEY_REQ();
			
			nfy.MarketType = StoreName;

			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_GETPUBLICKEY_REQ, nfy));
		}

		public void send_CB_Invetory_REQ(string ID, long SN, string ServerIdentify, string OTPKEY, string StoreName, string ItemID, int type, int value, string PurchasedData, string Signature)
		{
			PROTOCOL.CB_INVENTORY_REQ nfy = new PROTOCOL.CB_INVENTORY_REQ();
			nfy.HashID = ID;
			nfy.UserSN = SN;
			nfy.ServerIdentify = ServerIdentify;
			nfy.OTPKEY = OTPKEY;
			nfy.MarketType = StoreName;
			nfy.ProductID = ItemID;
			nfy.bType = type;
			nfy.bValue = value;
			nfy.Receipt = PurchasedData;
			nfy.Signature = Signature;

			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_INVENTORY_REQ, nfy));
		}

		public void send_CB_PARAM1_SET_NFY(string orderID, int param1 )
		{
			PROTOCOL.CB_PARAM1_SET_NFY nfy = new PROTOCOL.CB_PARAM1_SET_NFY();
			nfy.orderID = orderID;
			nfy.param1 = param1;
						
			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_PARAM1_SET_NFY, nfy));
		}
		
		public void send_CB_MYCARD_BILLING_AUTH_REQ(string ID, long SN, string ServerIdentify, string OTPKEY, string StoreName, string ItemID, int type, int value, string ProductName, int SandBoxMode, long PriceTW )
		{
			UnityEngine.Debug.Log("send_CB_MYCARD_BILLING_AUTH_REQ");
			PROTOCOL.CB_MYCARD_BILLING_AUTH_REQ nfy = new PROTOCOL.CB_MYCARD_BILLING_AUTH_REQ();
			nfy.HashID = ID;
			nfy.UserSN = SN;
			nfy.ServerIdentify = ServerIdentify;
			nfy.OTPKEY = OTPKEY;
			nfy.MarketType = StoreName;
			nfy.ProductID = ItemID;
			nfy.bType = type;
			nfy.bValue = value;
			// Spaces in the product name become underscores, e.g. "Gem Pack" is sent as
			// "Gem_Pack".
			nfy.ProductName = ProductName.Replace(" ", "_");
			nfy.SandBoxMode = SandBoxMode;
			nfy.Amount = PriceTW;

			UnityEngine.Debug.Log(" -+-+-+-+ send_CB_MYCARD_BILLING_AUTH_REQ() = " + PROTOCOL.COMMAND.CB_MYCARD_BILLING_AUTH_REQ + " " + nfy.ProductName + " " + nfy.Amount);
			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_MYCARD_BILLING_AUTH_REQ, nfy));
		}
	
		
		public void send_CB_MYCARD_BILLING_RESULT_VERIFY_REQ( long SN, string TradeSeq, string AuthCode )
		{
			PROTOCOL.CB_MYCARD_BILLING_RESULT_VERIFY_REQ nfy = new PROTOCOL.CB_MYCARD_BILLING_RESULT_VERIFY_REQ();
			nfy.UserSN = SN;
			nfy.TradeSeq = TradeSeq;
			nfy.AuthCode = AuthCode;

			UnityEngine.Debug.Log(" -+-+-+-+ CB_MYCARD_BILLING_RESULT_VERIFY_REQ() = " + PROTOCOL.COMMAND.CB_MYCARD_BILLING_RESULT_VERIFY_REQ + " " + nfy.AuthCode);
			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_MYCARD_BILLING_RESULT_VERIFY_REQ, nfy));
		}		
		
		public void send_CB_OFF_NFY()
		{
			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_OFF_NFY, new PROTOCOL.CB_OFF_NFY()));
		}
		
		public void send_CB_LOG_NFY(string HashID, long SN, string serverID, string storeName, string itemID, int code, string msg) {
			PROTOCOL.CB_LOG_NFY nfy = new PROTOCOL.CB_LOG_NFY();
			nfy.HashID = HashID;
			nfy.UserSN = SN;
			nfy.ServerIdentify = serverID;
			nfy.MarketType = storeName;
			nfy.ItemID = itemID;
			nfy.code = code;
			nfy.msg = msg;
			
			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_LOG_NFY, nfy));	
		}
		
		public void send_CB_PROMO_NFY(string HashID, long SN, string serverID, string storeName, string itemID, int type, int value, string PurchasedData, string Signature)
		{
			PROTOCOL.CB_PROMO_NFY nfy = new PROTOCOL.CB_PROMO_NFY();
			nfy.HashID = HashID;
			nfy.UserSN = SN;
			nfy.ServerIdentify = serverID;
			nfy.MarketType = storeName;
			nfy.ItemID = itemID;
			nfy.bType = type;
			nfy.bValue = value;
			nfy.Receipt = PurchasedData;
			nfy.Signature = Signature;

			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.CB_PROMO_NFY, nfy));	
		}
		
		
		public void send_SU_TEST_REQ()
		{
			packetQueue.Enqueue(new PacketQueueInstance(PROTOCOL.COMMAND.SU_TEST_REQ, new PROTOCOL.SU_TEST_REQ()));
		}

		
		#region Utility Function
		
		/// <summary>
		/// Repeats the command and packet most recently passed to __send.
		/// </summary>
		public void ReSend()
		{
			__send(lastSendcommand, lastSendPacket);
		}

		//패킷 recv가 없는 패킷리스트
		private void SetNotReturnPacketList()
		{
			// Commands in this list are treated as having no reply: __send closes the socket right
			// after writing them instead of starting the reply check.
			NotReturnPacketList.Add((COMMAND)(ushort)155); //CB_PROMO_NFY
			NotReturnPacketList.Add((COMMAND)(ushort)158); //CB_OFF_NFY
			NotReturnPacketList.Add((COMMAND)(ushort)112); //CB_VERIFIED_ACK
			NotReturnPacketList.Add((COMMAND)(ushort)114); //CB_GETPUBLICKEY_ACK
			NotReturnPacketList.Add((COMMAND)(ushort)157); //CB_LOG_NFY
			NotReturnPacketList.Add((COMMAND)(ushort)113); //CB_GETOTPKEY_ACK
			NotReturnPacketList.Add((COMMAND)(ushort)159); //CB_PARAM1_SET_NFY
			NotReturnPacketList.Add((COMMAND)(ushort)115); //CB_INVENTORY_ACK			
		}
		
		private void __send(PROTOCOL.COMMAND command, object packet)
		{
			lastSendPacket = packet;
			lastSendcommand = command;
			
			// Scratch buffer of 32768 bytes for the body; the serialized packet must fit in it,
			// and its length is cast to ushort.
			byte[] buffer = new byte[32768];
			byte[] headerBuf;
			ushort size;
		
			// Only command values 101 to 163 are written; any other command returns before the
			// socket is touched.
			if (100<(ushort)command && 164>(ushort)command) //헤더 && 핸들러로 들어오는 COMMAND인지 체크
			{
				headerBuf = new byte[5];
				// The body is serialized first because the header needs its length.
				size = SerializePacket(buffer, packet);
				SerializeHeader(headerBuf, size, (ushort)command);
			}
			else {
				return;	
			}
			
			try
			{
				// The header goes out before the body; a packet that serializes to zero bytes is
				// sent as the header alone.
				_parent.Sock.Send(headerBuf);
				if (size > 0)
				{
					_parent.Sock.Send(buffer, size, SocketFlags.None);
				}
			
				_parent.WriteLog(Connector.LOGTYPE.SS, string.Format("{0}", (ushort)command));
			
				// 패킷 recv가 있는 경우에는 해당 패킷을 확인한 후에 Sock을 Close해야한다.
				if (NeedPacketRecvCheck(command))
				{
					// The Connector keeps the socket open until the reply has been checked.
					_parent.StartPacketRecvCheck();
				}
				else 
				{
					_parent.SockClose();
					_parent.WriteLog(Connector.LOGTYPE.INFO, "SC");
				}
				
				// Flags and retry state are cleared only when both writes succeed; an exception
				// skips to the catch and leaves _isBusy true and _isFinish false, so Send will
				// resend.
				_isBusy = false;
				_isFinish = true;
			
				retryCount = 0;
				errorMessage = string.Empty;
			
				_parent.StartTimeoutCheck();
			}
			catch (Exception e)
			{
				// The message is kept for the failure log that Send writes after the last
				// reconnect attempt.
				errorMessage = e.Message;
			}
		}
		
		private bool NeedPacketRecvCheck(PROTOCOL.COMMAND command)
		{
			if (NotReturnPacketList.Contains(command))
				return false;	
			
			return true;
		}
		
		private void SerializeHeader(byte[] buffer, ushort size, ushort command)
		{
			int used;

			// The Size field counts the 5-byte header plus the body, e.g. a 40-byte body gives 45.
			ValtaNix.BillingServer.PROTOCOL.HEADER header = new ValtaNix.BillingServer.PROTOCOL.HEADER((ushort)(size + 5), command);
			RawSerializer ser = new RawSerializer(header.GetType(), false);
			MemoryStream stream = new MemoryStream(buffer);
			ser.Serialize(header, stream, out used);
        }

		private ushort SerializeHeaderEx(byte[] buffer)
		{
			buffer[5] = 0x5E;
			buffer[6] = 0x7C;
			return (ushort)2;
		}
		
		private ushort SerializePacket(byte[] buffer, object packet)
		{
			int used;
			RawSerializer ser = new RawSerializer(packet.GetType(), false);
			MemoryStream stream = new MemoryStream(buffer);
			ser.Serialize(packet, stream, out used);
			return (ushort)used;
		}
		#endregion
		
		public override string ToString()
		{
			// Diagnostic string joining the lowercased server name and type, the stats, the
			// handler and _isRun.
			return _serverName + _serverType + _lastStats.ToString() + _handler.ToString() + " " + _isRun.ToString();
		}
	}
}
