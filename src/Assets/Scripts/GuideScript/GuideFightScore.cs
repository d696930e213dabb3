/*
 * Keeps a running red and blue score total for a guided match and pushes the totals to the PvP
 * score panel whenever that panel exists. Start registers the singleton and seeds the tally with
 * "0,3". Each later SetScore call adds to the stored totals rather than replacing them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GuideFightScore : MonoBehaviour {
	
	static GuideFightScore inst;
	
	//guide
	private int redNum;
	private int blueNum;
	public static GuideFightScore Instance{
		get{return inst;}
	}
	
	// Use this for initialization
	void Start () {
		inst = this;
		// Seeds red with 0 and blue with 3, and immediately refreshes the score panel if it is
		// already present.
		SetScore("0,3");
	}
	
	public Dictionary<int, int> fightScore = new Dictionary<int, int> ();
	/// <summary>
	/// Scores the refresh.
	/// 分数刷新
	/// </summary>
	public void SetScore(string sc ) {
		// Expects two comma-separated integers with red first, such as "2,5"; int.Parse throws on
		// text that is not a number.
		string[] scSplit = sc.Split (new char[]{ ',' });
		if( scSplit != null && scSplit.Length > 0 ){
			redNum = int.Parse(scSplit[0]);
			blueNum = int.Parse(scSplit[1]);
		}
		// Values accumulate per race key: calling with "0,3" twice leaves blue at 6 and red at 0.
		if( !fightScore.ContainsKey ((int)StaticData.PVPRace.blue) )
			fightScore.Add ((int)StaticData.PVPRace.blue, blueNum);
		else
			fightScore [(int)StaticData.PVPRace.blue] += blueNum;
		
		if( !fightScore.ContainsKey ((int)StaticData.PVPRace.red) )
			fightScore.Add ((int)StaticData.PVPRace.red, redNum);
		else
			fightScore [(int)StaticData.PVPRace.red] += redNum;
		
		if ( warGUIPvpTc.Instance ) {
			warGUIPvpTc.Instance.scoreRefresh (fightScore [(int)StaticData.PVPRace.red], fightScore [(int)StaticData.PVPRace.blue]);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
}
