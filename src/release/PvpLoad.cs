/*
 * Starts resource loading for a match when StartLoad is called. With Netbase present, a server
 * first waits for loadServer to finish, and then network data checking is switched on. Without
 * Netbase, only loadClient runs. Instance is set in Start, so it is null until that has run.
 */
using System.Collections.Generic;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;


public class PvpLoad : LoadResource
{
    public string m_ConnectIP = "172.16.1.2";
    public int m_ConnectPort = 25000;
    public bool m_IsDirectMode = false;

    static PvpLoad instance;
    public static PvpLoad Instance { get { return instance; } }

    void Start()
    {
        instance = this;
   }

    public void StartLoad()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        if (Netbase.Singleton)
        {
            if (Netbase.Singleton.m_IsServer)
            {
                yield return StartCoroutine(loadServer());
            }
            OnInitOk();
        }
        else
        {
            loadClient();
        }

    }
    void OnInitOk()
    {
        if (Netbase.Singleton.conn != null)
            Netbase.Singleton.conn.canCheckNetData = true;

    }
}
