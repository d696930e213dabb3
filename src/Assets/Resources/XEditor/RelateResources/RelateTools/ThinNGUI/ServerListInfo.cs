/*
 * Describes one entry of a server list and measures its round-trip time. PingNow starts the PingIt
 * coroutine on a MonoBehaviour the caller supplies, unless one is already running; PingIt polls
 * Unity's Ping and stores the result in pingTime.
 */
using UnityEngine;
using System.Collections;
using System;

public class ServerListInfo
{
	public ServerListInfo()
	{

	}

	private bool isPing = false;
	private bool hasPingIt = false;

	public string serverId { get; set; }
	public string serverName { get; set; }
    public string serverAddress { get; set; }
    public int status { get; set; }
    public Status serverStatus
    {
        get { return (Status)(status); }
    }
    public int order { get; set; }
    public bool recommend { get; set; }
    public string icon { get; set; }
    public string onlineNum { get; set; }
    public long pingTime { get; set; }

	/// <summary>
	/// 开启对这台服务器的ping
	/// </summary>
	/// <param name="act">Act.ping完后会调用这个委托表示可以刷新UI.这个值可以给空,给空可以可以提升性能</param>
    public void PingNow(MonoBehaviour mbInst, Action act)
    {
        if (!isPing)
        {
			isPing = true;
            // Only the first completed ping gets the callback; later pings refresh pingTime
            // without calling it.
            mbInst.StartCoroutine(PingIt(hasPingIt ? null : act));
        }
    }

    private IEnumerator PingIt(Action act)
    {
        Ping ping = new Ping(serverAddress);

        while (!ping.isDone)
        {
            yield return new WaitForSeconds(0.1f);
        }

        pingTime = ping.time;
        ping.DestroyPing();

		if(act != null)
		{
			act();
		}

		isPing = false;
		hasPingIt = true;
    }

    /// <summary>
    /// serverStatus casts the int status to this enum; NotReady shares Close's value 0.
    /// </summary>
    public enum Status
    {
        Close,
        Open,
        Hot,
        NotReady = Close
    }

}
