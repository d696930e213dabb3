using UnityEngine;

/// <summary>
/// Holds a target and its NavMeshAgent; Start and Update do nothing.
/// </summary>
public class MasterAI : MonoBehaviour
{
	
	//猎物
	public GameObject m_Target;
    
	//位移的代理
	public NavMeshAgent m_agent;
	
	
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
