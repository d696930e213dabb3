using UnityEngine;
/// <summary>
/// 设置手机端运行使用低质量
/// </summary>
public class SetRunQuality : MonoBehaviour {

	// Use this for initialization
	void Awake () 
    {
        // Index 0 is the first entry in the project's quality list. Setting it in Awake applies it
        // before any Start runs.
        QualitySettings.SetQualityLevel(0);
        Debug.Log("QualitySettings:  "+QualitySettings.GetQualityLevel());
	}
}
