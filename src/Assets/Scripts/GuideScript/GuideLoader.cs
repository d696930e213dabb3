/*
 * Loads and sequences guide prefabs by numeric guide ID. Guide i comes from m_GuidePrefabs[i] when
 * present, otherwise from the asset bundle "guide/<lowercased name>_prefab.unity3d" loaded by a
 * coroutine, and guide i+1 is prefetched. IsGuideID stores a pending ID that Update passes to
 * InitGuideID, which promotes the prefetched prefab or resolves the current one, starts it and
 * destroys the old instance. CheckGuideIDWithTask maps task states to a guide ID and resets the
 * guide when it differs. ActiveSingleSetpNoGuideId replaces the running guide with a named bundle
 * guide.
 */
using UnityEngine;
using System.Collections;

public class GuideLoader : MonoBehaviour {
	[HideInInspector]
	public const string m_GuideSubPath = "guide/";
    
	public GuideModel[] m_GuidePrefabs;
	
	/// <summary>
	/// Indexed by guide ID; its length is the guide count used by IsGuideID, hasFinished and
	/// CheckGuideIDWithTask.
	/// </summary>
	public string[] m_GuidePrefabsNames;
	/// <summary>
	/// Parallel arrays: a step key at index i selects the bundle name at the same index in
	/// singleStepNoGuideIdValue.
	/// </summary>
	public int[] singleStepNoGuideIdKey;
	public string[] singleStepNoGuideIdValue;
	
	/// <summary>
	/// Activated when guide 0 is initialized without a prefetched prefab.
	/// </summary>
	public GameObject m_FirstOfFirst;

    /// <summary>
    /// Prefab to instantiate for the current guide; it is instantiated only when m_GuideNow is
    /// empty.
    /// </summary>
    private GameObject m_GuideNowPrefab;
    /// <summary>
    /// Prefetched prefab for the guide after the current one, promoted by the next InitGuideID.
    /// </summary>
    private GameObject m_GuideNextPrefab;
    /// <summary>
    /// Live instance of the running guide, which carries a GuideModel.
    /// </summary>
    private GameObject m_GuideNow;

	private static GuideLoader inst;
	/// <summary>
	/// Cleared by InitGuideID and read by CheckGuideIDWithTask and OnGetGuideNextAsset.
	/// </summary>
	private bool m_GuideFinished= false;
	private int m_GuideID = -1;

	/// <summary>
	/// Pending ID stored by IsGuideID and consumed on the next Update.
	/// </summary>
	private int m_GuideIDFromHall = -1;
	private bool activeGuide = false;

	public static GuideLoader Instance{
		get{return inst;}
	}
	
	void Awake() {
		inst = this;
	}
	
	void Update () {
		// The flag is cleared before the call, so each IsGuideID triggers at most one InitGuideID.
		if(activeGuide) {
			activeGuide = false;
			InitGuideID(m_GuideIDFromHall);
		}
	}
	
	public void InitGuideID(int id) {
		m_GuideID = id;
		m_GuideIDFromHall = -1;
		m_GuideFinished = false;
        // A prefetched prefab is assumed to be guide id; ResetGuide clears it so a jump to another
        // ID goes through the lookup branch instead.
        if (m_GuideNextPrefab != null)
        {
            m_GuideNowPrefab = m_GuideNextPrefab;
            m_GuideNextPrefab = null;
            if (m_GuidePrefabs.Length > id + 1)
            {
                // Example: InitGuideID(3) with four built-in prefabs finds no index 4, so it tries
                // name index 4 from a bundle, or leaves the next prefab empty.
                m_GuideNextPrefab = m_GuidePrefabs[id + 1].gameObject;
            }
            else if (m_GuidePrefabsNames.Length > id + 1)
            {
				WWW www = BundleLoad.GetAssetBundle( m_GuideSubPath + m_GuidePrefabsNames[id + 1].ToLower() + "_prefab.unity3d" , ServerConfig.Instance.version);
                StartCoroutine(OnGetGuideNextAsset(www));
            }
		} else {
			// Built-in prefabs take priority over bundle names for the same index.
			if ( m_GuidePrefabs.Length > id ) {
				m_GuideNowPrefab = m_GuidePrefabs[id].gameObject;
				m_GuideNextPrefab = null;
				if ( m_GuidePrefabs.Length > (id + 1)) {
					m_GuideNextPrefab = m_GuidePrefabs[id + 1].gameObject;
				}else if ( m_GuidePrefabsNames.Length > (id + 1) ) {
					WWW www = BundleLoad.GetAssetBundle( m_GuideSubPath + m_GuidePrefabsNames[id + 1].ToLower() + "_prefab.unity3d" , ServerConfig.Instance.version);
					StartCoroutine(OnGetGuideNextAsset(www));
				}
			} else if ( m_GuidePrefabsNames.Length > id ) {
				WWW www = BundleLoad.GetAssetBundle(m_GuideSubPath + m_GuidePrefabsNames[id].ToLower() + "_prefab.unity3d", ServerConfig.Instance.version);
				// The current guide starts in the coroutine once the bundle arrives, because
				// m_GuideNow is empty by then.
				StartCoroutine(OnGetGuideNowAsset(www));
				if ( m_GuidePrefabsNames.Length > (id + 1) ) {
					WWW www1 = BundleLoad.GetAssetBundle(m_GuideSubPath + m_GuidePrefabsNames[id + 1].ToLower() + "_prefab.unity3d", ServerConfig.Instance.version);
					StartCoroutine(OnGetGuideNextAsset(www1));
				} else {
					m_GuideNextPrefab = null;
				}
			} else {
				// The ID is beyond both arrays, so there is nothing to start.
				m_GuideNowPrefab = null;
				m_GuideNextPrefab = null;
			}
			
			if ( id == 0 ) {
				if( m_FirstOfFirst ){
					m_FirstOfFirst.SetActive (true);
				}
			}
		}
		
		// The old instance is detached before StartGuide, which instantiates only when m_GuideNow
		// is empty, and destroyed only after the new guide has started.
		GameObject nowGuide = null;
		if ( m_GuideNow ){
			nowGuide = m_GuideNow;
			m_GuideNow = null;
		}
        StartGuide();
		if ( nowGuide ){
			UnityEngine.Object.Destroy(nowGuide.gameObject);
		}
	}
	
	/// <summary>
	/// Polls once per second until a guide instance exists, then hides m_FirstOfFirst and activates
	/// the guide.
	/// </summary>
	void HideFirstOfFirst() {
		if( m_GuideNow != null ){
			m_FirstOfFirst.SetActive (false);
			m_GuideNow.SetActive (true);
		} else {
			Invoke("HideFirstOfFirst", 1f);
		}
	}
	
	public void ActiveSingleSetpNoGuideId (int stepKey)
	{

		string guideName = string.Empty;
		// The first matching key wins; with no match guideName stays empty and nothing happens.
		for (int i = 0; i < singleStepNoGuideIdKey.Length; i++) {
			if (singleStepNoGuideIdKey [i] == stepKey) {
				guideName = singleStepNoGuideIdValue [i];
				break;
			}
		}

		if (guideName.Length != 0) {
			if( m_GuideNow ){
				// The running guide's remaining steps are skipped before it is destroyed.
				m_GuideNow.GetComponent<GuideStepModel>().SkipGuideOver();
				NGUITools.Destroy(m_GuideNow);
				m_GuideNowPrefab = null;
			}
			
			GuideStepCallBackTrigger.CleanMap();
			WWW www = BundleLoad.GetAssetBundle( m_GuideSubPath + guideName.ToLower() + "_prefab.unity3d" , ServerConfig.Instance.version);
			StartCoroutine (OnGetGuideNowAsset (www));
		}
	}
	
	public bool IsGuideID(int id) {
		m_GuideIDFromHall = id;
		// Only the name count is checked, so a built-in prefab index past that count is rejected.
		activeGuide = m_GuidePrefabsNames.Length > id;
		return activeGuide;
	}
	
	public bool hasFinished() {
		// Outside the web player every guide counts as finished.
		if ( !Application.isWebPlayer ){
			return true;
		}
		// Example: with 22 names, a stored guideId of 22 or more means finished.
		return UserDataHelper.GetPrivateUserData().guideId >= m_GuidePrefabsNames.Length;
	}
	
	public void CheckGuideIDWithTask( System.Collections.Generic.List<TaskItem> taskList ) {
		if( m_GuideFinished ){
			return;
		}
		
		if( m_GuideID >= m_GuidePrefabsNames.Length || m_GuideID<0 ){
			return;
		}
		
		int newGuideID = m_GuideID;
		// Reverted and unlisted tasks are ignored; when several tasks match, later ones in the
		// list override earlier results.
		foreach(TaskItem task in taskList) {
			if (task.m_TaskState == TaskItem.TaskItemState.TIS_Reverted) {
				continue;
			}
			switch(task.m_TaskID) {
				
			case 2://建造
				if( task.m_TaskState == TaskItem.TaskItemState.TIS_Complete ) {
					newGuideID = 4;
				} else if( task.m_TaskState == TaskItem.TaskItemState.TIS_Active ) {
					newGuideID = 3;
				}
				break;
			case 3:
				if( task.m_TaskState == TaskItem.TaskItemState.TIS_Complete ) {
					// Task 3 complete keeps an ID in 5..8 and otherwise sets 8; active clamps to
					// 5..7, so 9 becomes 7, 3 becomes 5 and 6 stays 6.
					if( newGuideID<5 || newGuideID > 8 ){
						newGuideID = 8;
					}
				} else if( task.m_TaskState == TaskItem.TaskItemState.TIS_Active ) {
					if( newGuideID> 7 ){
						newGuideID = 7;
					}
					if( newGuideID<5 ){
						newGuideID = 5;
					}
				}
				break;
			case 4: //研究
				if( task.m_TaskState == TaskItem.TaskItemState.TIS_Complete ) {
					// Task 4 complete keeps 9..11 and otherwise sets 11; active keeps 9 or 10 and
					// otherwise sets 10.
					if( newGuideID<9 || newGuideID > 11 ){
						newGuideID = 11;
					}
				} else if( task.m_TaskState == TaskItem.TaskItemState.TIS_Active ) {
					if( newGuideID> 10 || newGuideID<9 ){
						newGuideID = 10;
					}
				}
				break;
			case 5: //分解
				if( task.m_TaskState == TaskItem.TaskItemState.TIS_Complete ) {
					newGuideID = 13;
				} else if( task.m_TaskState == TaskItem.TaskItemState.TIS_Active ) {
					newGuideID = 12;
				}
				break;
			case 7: // 塔
				if( task.m_TaskState == TaskItem.TaskItemState.TIS_Complete ) {
					newGuideID = 15;
				} else if( task.m_TaskState == TaskItem.TaskItemState.TIS_Active ) {
					newGuideID = 14;
				}
				break;
			case 10: // 骑士
				if( task.m_TaskState == TaskItem.TaskItemState.TIS_Complete ) {
					newGuideID = 17;
				} else if( task.m_TaskState == TaskItem.TaskItemState.TIS_Active ) {
					newGuideID = 16;
				}
				break;
			case 11: //战士
				if( task.m_TaskState == TaskItem.TaskItemState.TIS_Complete ) {
					newGuideID = 19;
				} else if( task.m_TaskState == TaskItem.TaskItemState.TIS_Active ) {
					newGuideID = 18;
				}
				break;
			case 14: //魔能
				if( task.m_TaskState == TaskItem.TaskItemState.TIS_Complete ) {
					newGuideID = 21;
				} else if( task.m_TaskState == TaskItem.TaskItemState.TIS_Active ) {
					newGuideID = 20;
				}
				break;
			default:	
				break;
			}
		}
		
		if ( newGuideID != m_GuideID ) {
			ResetGuide( newGuideID );
		}
	}
	
	/// <summary>
	/// Clears both prefab slots so InitGuideID resolves the new ID instead of promoting a stale
	/// prefetch; IsGuideID then hands the ID to Update.
	/// </summary>
	void ResetGuide( int guideID ) {
		m_GuideNextPrefab = null;
		m_GuideNowPrefab = null;
		if( m_GuideNow ){
			UnityEngine.Object.Destroy( m_GuideNow );
		}
		IsGuideID( guideID );
	}
	
    public IEnumerator OnGetGuideNowAsset(WWW www)
    {
        yield return www;

        // On a download error nothing is assigned and the guide does not start.
        if (string.IsNullOrEmpty(www.error))
        {
            m_GuideNowPrefab = www.assetBundle.mainAsset as GameObject;
			// Unload(false) frees the bundle but keeps the loaded prefab usable.
			www.assetBundle.Unload(false);
            StartGuide();
        }
    }
    public IEnumerator OnGetGuideNextAsset(WWW www)
    {
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            m_GuideNextPrefab = www.assetBundle.mainAsset as GameObject;
			www.assetBundle.Unload(false);
			// If the current guide finished before the prefetch arrived, the ID is advanced and
			// InitGuideID promotes this prefab straight away.
			if( m_GuideFinished ){
				InitGuideID( m_GuideID = m_GuideID + 1 );
			}
        }
    }
	
	public void StartGuide(){
        if (m_GuideNowPrefab != null && m_GuideNow == null)
        {
            m_GuideNow = Instantiate(m_GuideNowPrefab) as GameObject;
		}
        if (m_GuideNow != null)
        {
			// GuideModel.StartGuide ignores repeated calls while a run is active, so calling this
			// again does not restart the steps.
			m_GuideNow.GetComponent<GuideModel>().StartGuide();
        }
	}

	public void OnGuideFinish(GameObject go){
	}
}
