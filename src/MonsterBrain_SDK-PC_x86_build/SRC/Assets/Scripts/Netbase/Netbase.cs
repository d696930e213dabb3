  /*
   * Wraps a TCP socket that frames messages with a 4-byte header, whose first two bytes give the
   * body length. Bodies can be encrypted and decrypted with block transforms, padded to multiples
   * of 8 bytes. Connect starts an asynchronous connect, and its callback starts a receive loop.
   * Each receiveCallback splits complete frames out of a shared 10 KB buffer, raises Receive for
   * each one and re-arms itself. Send writes synchronously under locker, and Close marks the
   * socket closed so a later receive failure is not reported as Disconnect.
   */
  using System;
  using System.Collections.Generic;
  using System.Net.Sockets;
  using System.IO;
  using System.Security.Cryptography;
  using GameProtocol;
  using Google.ProtocolBuffersLite;
  using UnityEngine;

  public class TcpSocket
  {
  	/// <summary>
  	/// Serialises Send so the in-place encryption and socket write of one frame cannot interleave
  	/// with another's.
  	/// </summary>
  	public object locker = new object();

  	#region 收本地消息
  	public class DataArgs : EventArgs
  	{
  		public MemoryStream data;
  	}
  	public class StatusArgs : EventArgs
  	{
  		public int code;	//状态码
  		public string desc;	//消息
  	}
  	public event EventHandler<DataArgs> Receive;
  	public event EventHandler<StatusArgs> Error;
  	public event EventHandler Disconnect;
  	public event EventHandler Connected;
  	#endregion

  	/// <summary>
  	/// Either transform may be null; with a null transform, bodies go out or come in as plain bytes
  	/// without 8-byte padding.
  	/// </summary>
  	private ICryptoTransform _encrypt;
  	private ICryptoTransform _decrypt;
  	
  	public TcpSocket(ICryptoTransform encrypt, ICryptoTransform decrypt)
  	{
  		_encrypt = encrypt;
  		_decrypt = decrypt;
  	}
    
  	//包头为4字节
  	private static int ms_package_length = 4;

  	private static int sn;

  	/// <summary>
  	/// Holds received bytes from offset 0 to curRecvLen; a frame whose padded body plus header
  	/// exceeds these 10240 bytes drops the connection.
  	/// </summary>
  	private byte[] recvBuffer = new byte[1024 * 10];
    private Queue<KeyValuePair<byte[], int>> sendBufferList = new Queue<KeyValuePair<byte[], int>>();
  	private Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

  	public bool IsConnected { get { return socket.Connected; } }
  	public bool canCheckNetData;
  	bool closed;
  	
    /// <summary>
    /// Count of buffered bytes not yet consumed as frames, and also the offset where the next
    /// BeginReceive writes.
    /// </summary>
    int curRecvLen = 0 ;



  	/// <summary>
  	/// IPAddress.Parse throws on a malformed string before any connect starts; the outcome arrives
  	/// through Connected or Disconnect.
  	/// </summary>
  	public void Connect(string ip, int port)
  	{
  		var remoteEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip), port);
  		socket.BeginConnect(remoteEP, new AsyncCallback(connectCallback), this);
  	}

    bool sending = false;
    int sendlen;

  	/// <summary>
  	/// len counts the 4-byte header plus the body. With encryption, the body is encrypted in place
  	/// in data, so the caller's array changes and must hold the padded length. Example: len 17
  	/// gives body 13, padded to 16, and 20 bytes are sent.
  	/// </summary>
  	public void Send(byte[] data, int len, bool enqueue = true)
  	{
        lock (locker)
        {
	  		if (_encrypt != null)
	  		{
	  			//前4字节为包头，不用加密
	  			len -= 4;


	  			// 补齐 8字节的倍数
	  			len = (len % 8 == 0 ? len : (len + (8 - (len % 8))));


	  			int outlen = _encrypt.TransformBlock(data, 4, len, data, 4) + 4;


	  			len += 4;
	  		}
	  		// Recorded so sendCallback can compare it with the byte count the socket reports.
	  		sendlen = len;
	  		socket.Send(data, len, SocketFlags.None);
        }

  	}

  	#region private callback
  	/// <summary>
  	/// Any exception, including a failed connect thrown by EndConnect, is reported as Disconnect.
  	/// </summary>
  	public static void connectCallback(IAsyncResult asyncConnect)
  	{
  		var socket = asyncConnect.AsyncState as TcpSocket;
  		try
  		{
  			socket.socket.EndConnect(asyncConnect);
  			if (!socket.socket.Connected)
  			{
  				if (socket.Disconnect != null)
  					socket.Disconnect(socket, null);
  				return;
  			}
  			
  			// Starts the receive loop that receiveCallback keeps re-arming.
  			socket.socket.BeginReceive(socket.recvBuffer, socket.curRecvLen, socket.recvBuffer.Length-socket.curRecvLen, 0, new AsyncCallback(receiveCallback), socket);
  			if (socket.Connected != null)
  				socket.Connected(socket, null);
  		}
  		catch (Exception e)
  		{
  			if (socket.Disconnect != null)
  				socket.Disconnect(socket, null);
  		}
  	}


    /// <summary>
    /// After an asynchronous send completes, sends the next queued frame with enqueue false, or
    /// clears sending when the queue is empty; exceptions are swallowed.
    /// </summary>
    public static void sendCallback(IAsyncResult asyncSend)
    {
        var socket = asyncSend.AsyncState as TcpSocket;
        try
        {
            int resultLen = socket.socket.EndSend(asyncSend);

            if(resultLen != socket.sendlen)
            {
                Debug.DebugBreak();
            }

            if (socket.sendBufferList.Count > 0)
            {
                var data = socket.sendBufferList.Dequeue();
                socket.Send(data.Key, data.Value, false);
            }
            else
            {
                socket.sending = false;
            }
        }
        catch (Exception e)
        {
        }
    }

  	// 处理接收到数据
  	public static void receiveCallback(IAsyncResult asyncReceive)
  	{
  	  	var socket = asyncReceive.AsyncState as TcpSocket;
		  try
  		{
  			// Zero bytes means the peer closed the connection; returning here ends the loop
  			// without re-arming.
  			int len = socket.socket.EndReceive(asyncReceive);


  			//判断断开
  			if (len == 0)
  			{
  				if (socket.Disconnect != null)
  				{
  				    socket.Disconnect(socket, null);
  				}
			    return;
  			}

  			socket.curRecvLen += len;
  			
  			//接收到的数据大于最小包
  			while (socket.curRecvLen >= ms_package_length)
  			{

  				//要接收的数据包长度
  				UInt16 package_length = BitConverter.ToUInt16(socket.recvBuffer, 0);
  				// With decryption, the body on the wire is padded to a multiple of 8, so dataLen
  				// is the padded size and package_length the real message length. Example: header
  				// 13 gives dataLen 16, and the frame is complete once 20 bytes are buffered.
  				UInt16 dataLen = package_length;

  	        	//key加密
		        if (socket._decrypt != null && (dataLen % 8 !=0)  )
		            dataLen += (UInt16)(8-(dataLen % 8)) ;


		        // 满足完整消息长度
  				if (socket.curRecvLen >= dataLen + ms_package_length )
  				{

  		          	//报告可以读
  		          	if (socket.Receive != null )
  		            { 
			          	if (socket._decrypt != null)
			        	{
			        		int outlen = socket._decrypt.TransformBlock(socket.recvBuffer, 4, dataLen, socket.recvBuffer, 4);
			        	}

			            // The stream wraps recvBuffer without copying and covers only the unpadded
			            // body, so its bytes are valid only during the event; the shift below
			            // overwrites them.
			            socket.Receive(socket, new DataArgs() { data = new MemoryStream(socket.recvBuffer, ms_package_length, package_length) });
			        }

  					//当前接收到合并的数据
                	if (socket.curRecvLen > dataLen + ms_package_length )
                	{
  	                  	int restLen = socket.curRecvLen - ( dataLen + ms_package_length ) ;
  	                  	// Moves the leftover bytes of the next frame to the front so a header is
  	                  	// always read at offset 0.
  	                  	Array.Copy(socket.recvBuffer, dataLen + ms_package_length, socket.recvBuffer, 0, restLen);
  	                  	socket.curRecvLen = restLen;
  					}
  		            //如果刚好，
  					else
  					{
  						socket.curRecvLen = 0;
  					}
  		        }
                //否则判断数据长度
                else
                {
                	//超过缓冲区长度，关闭连接并报错
    			    if (dataLen + ms_package_length > socket.recvBuffer.Length)
    			    {
                        // The frame can never fit, so the connection is dropped and the sizes are
                        // reported through Error instead of waiting for more data.
                        socket.Close();
    			      	if (socket.Error != null)
    			        	socket.Error(socket, new StatusArgs() {desc = "data len:" + dataLen + " buffer len:" + socket.recvBuffer.Length});
                        return;
    			    }

    				//未超过包体长度，说明还没接收完整，break后重新接收
  					break;
  		        }
  			}

  			// Keeps filling after the buffered bytes, so a partial frame is completed by the next
  			// receive.
  			socket.socket.BeginReceive(socket.recvBuffer, socket.curRecvLen, socket.recvBuffer.Length-socket.curRecvLen, 0, new AsyncCallback(receiveCallback), socket);
  		}
  		catch (Exception e)
  		{
  			// closed is set by Close, so failures caused by a deliberate close are not reported as
  			// Disconnect.
  			if (!socket.closed && socket.Disconnect != null)
  				socket.Disconnect(socket, null);
  		}
  	}

  #endregion

  	/// <summary>
  	/// Only a connected socket is flagged and closed. The player-disconnect notifications below run
  	/// whether or not it was connected, but are skipped if closing the socket throws.
  	/// </summary>
  	public void Close()
  	{
  		if (socket.Connected)
  		{
          Netbase.Singleton.m_IsClose = true ;
          closed = true;
        try{
          socket.Close ();
        }catch{
          return ;
        }
	  }

      SpawnPlayerInGroup.Instance.OnPlayerDisconnected(RoleInfo.SelfObjID);
      SpawnPlayerInGroup.Instance.OnDisconnectedFromServer();
  	}
  }
