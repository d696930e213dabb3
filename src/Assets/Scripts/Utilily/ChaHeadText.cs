/*
 * Keeps world-space labels over characters. A single scene instance parents every instantiated
 * name label and flag, and the static Add methods register each target transform once. Each frame,
 * Update repositions one name label in turn and scales it by camera distance. Every flag is turned
 * to face the camera and kept above its target. Registration and Clear do nothing until Start has
 * stored the instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class ChaHeadText : MonoBehaviour {
	private Transform _trans = null;

	[Serializable]
	public class LifeNameData
	{
		public float scaleParam;
	}

	[Serializable]
	public class EnemyFlagData
	{
		public float scaleParam;
	}

	public LifeNameData LifeNameLookAt;
	public EnemyFlagData EnemyFlagLookAt;

	
	/// <summary>
	/// Name-label entries, updated one per frame in round-robin order and destroyed by Clear.
	/// </summary>
	private List<ChaDataLookAt> _chaData = new List<ChaDataLookAt>();
	private int _runIndex = 0;
	
	/// <summary>
	/// Flag entries, all updated every frame; Clear leaves this list untouched.
	/// </summary>
	private List<ChaDataLookAt> _chaDataF = new List<ChaDataLookAt>();
	private	static ChaHeadText _inst = null;

	public static Transform trans{get{return _inst==null?null:_inst._trans;}}

	
	void Start ()
	{
	    _inst = this;
		_trans = transform;

	}

	void OnDestroy()
	{
		_inst = null;
	}
	
	public static void Clear()
	{
		if(_inst==null)
			return;
		
		for(int i=0; i<_inst._chaData.Count; ++i)
		{
			_inst._chaData[i].Clear();
		}
		_inst._chaData.Clear();
	}
	
	public static bool AddEnemyFlag(Transform trans, GameObject flag, float Y,ref GameObject flagOut,float size = 1.0f)
	{
		if(flag == null)
		{
			return false;
		}
		
		if(_inst==null)
			return false;
		
		// A transform that is already registered returns true without a new instance, and flagOut
		// keeps whatever value the caller passed in.
		for(int i=0; i<_inst._chaDataF.Count; ++i)
		{
			if(_inst._chaDataF[i].trans == trans)
			{
				return true;
			}
		}
		
		_inst._chaDataF.Add(new ChaDataLookAt(trans,flag,Y,ref flagOut));
		return true;
	}
	
	public static bool AddLifeName(Transform trans, GameObject nickNamePrefab, float Y,ref StaticTextEffect nickName)
	{
		if(nickNamePrefab == null)
		{
			return false;
		}
		
		if(_inst==null)
			return false;
		
		for(int i=0; i<_inst._chaData.Count; ++i)
		{
			if(_inst._chaData[i].trans == trans)
			{
				return true;
			}
		}
		
		_inst._chaData.Add(new ChaDataLookAt(trans,nickNamePrefab,Y,ref nickName));
		return true;
	}
	void Update()
	{

		// Returning here also skips the flag loop, so flags move only while at least one name
		// entry exists.
		if(_chaData.Count==0)
			return ;

		// Incrementing before use means that with three entries the order is 1, 2, 0, 1, so each
		// label refreshes every third frame.
		_runIndex++;
		
		if(_runIndex >= _chaData.Count){
			_runIndex =0;
		}
		//显示血量
		_chaData[_runIndex].Calc(LifeNameLookAt.scaleParam);
		
		//更新人物头顶上动态图标
		for(int a =0 ;a<_chaDataF.Count; ++a)
		{
			_chaDataF[a].Calc();
		}
		
	}


	
	class ChaDataLookAt
	{
		private Vector3 _scaleOld;
		private Transform _trans = null;

		private GameObject _nickName = null;
		private Vector3 _nickOffset;
		
		private GameObject flag;
		private Vector3 flagOffSet;

		public ChaDataLookAt(Transform trans,GameObject nickNamePrefab,float Y,ref StaticTextEffect nickName)
		{
			_trans = trans;
			// The base label scale is one hundredth of the target's local scale at registration;
			// later rescaling of the target is not picked up.
			_scaleOld = _trans.localScale*0.01f;
			_nickOffset = Vector3.up*Y;
			
			_nickName = Instantiate(nickNamePrefab, _trans.position,_trans.rotation) as GameObject;
			_nickName.transform.parent = ChaHeadText._inst._trans;
			nickName =_nickName.GetComponent<StaticTextEffect>();
		}		
		
		public ChaDataLookAt(Transform trans,GameObject obj,float Y,ref GameObject objOut)
		{
			_trans = trans;
			_scaleOld = _trans.localScale*0.01f;
			flagOffSet = Vector3.up*Y;
			
			flag = Instantiate(obj, _trans.position,_trans.rotation) as GameObject;
			flag.transform.parent = ChaHeadText._inst._trans;
			objOut = flag;
		}
		
		public Transform trans{get{return _trans;}}

		public void Calc(float scaleParam)
		{

				// Skips the frame when there is no main camera or the target has been destroyed,
				// leaving the label where it was.
				if(Camera.main && Camera.main.transform && _trans)
				{
					
					_nickName.transform.rotation    = Camera.main.transform.rotation;
					
					float dis = Vector3.Distance(_trans.position,Camera.main.transform.position);
					
					// Scale grows with squared distance: scaleParam 0.01 at 10 units gives
					// base*(1+0.01*100), twice the base scale.
					_nickName.transform.localScale = _scaleOld + _scaleOld*(scaleParam*dis*dis);
					
					_nickName.transform.position = _trans.position + _nickOffset;
					
				}
		}
		public void Calc()
		{
			if(Camera.main && Camera.main.transform && _trans)
			{
				flag.transform.rotation    = Camera.main.transform.rotation;
				flag.transform.position    = _trans.position + flagOffSet;
			}
		}
		
		public void Clear()
		{
			Destroy(_nickName);
		}
	}
	
}
