/*
 * Adds a click handler in Awake that activates window when it is inactive. Clicking while the
 * window is already active does nothing.
 */
using UnityEngine;
using System.Collections;

public class WindowVisible : MonoBehaviour {

	public GameObject window;
	
	void Awake () {
		UIEventListener.Get(gameObject).onClick += OnShowWindowClick;
	}

    void OnShowWindowClick(GameObject obj)
    {
        if (!window.activeSelf)
            window.SetActive(true);
    }

	IEnumerator SetActive(){
		if(!window.activeSelf)
			window.SetActive(true);
		yield return 1;
	}
}
