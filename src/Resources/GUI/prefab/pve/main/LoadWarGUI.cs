using UnityEngine;

public class LoadWarGUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Hands the loading of WAR_GUI to LoadLinkModel as soon as this object starts.
        LoadLinkModel.LoadWarGUI(LoadLinkModel.LOAD_SCENES.WAR_GUI);
	}
}
