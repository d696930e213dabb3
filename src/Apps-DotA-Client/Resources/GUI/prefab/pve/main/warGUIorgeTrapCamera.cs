/*
 * Shows a 3D model preview through a camera that renders into a 528x430 texture. Awake publishes
 * the instance and, when myKey is set, registers the object and sets up the texture with the
 * camera switched off. CameraOnOff switches the camera on or off, and changPrefab swaps the
 * displayed model.
 */
using UnityEngine;

public class warGUIorgeTrapCamera : warGUI {
    private static warGUIorgeTrapCamera inst;
    public static warGUIorgeTrapCamera Instance
    {
        get { return inst; }
    }

    public Camera trapOrgeCamera;
    
    private RenderTexture cameraTexture;
    private Material ogreOrTrapMateria;
    private RenderTexture trapOrgeImg;
    public  GameObject[] objParents;
    private GameObject oldClonObj;
    public GameObject defaultObj;

    // Use this for initialization
    void Awake() {
        inst = this;
        if (null != myKey) {
            GuiObj.Add(myKey, this.gameObject);
            // need change material(renderTexture)
            cameraTexture = new RenderTexture(528, 430, 32);
            trapOrgeCamera.targetTexture = cameraTexture;
            if(ogreOrTrapMateria){
                ogreOrTrapMateria.mainTexture = cameraTexture;
            }
            trapOrgeCamera.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// mysqit 控制开关
    /// </summary>
    public void CameraOnOff(bool mySwicth)
    {
        if (mySwicth)
        {
            trapOrgeCamera.gameObject.SetActive(true);
        }
        else
        {
            trapOrgeCamera.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// orgeOrtrap is not used; only the prefab decides which model is shown.
    /// </summary>
    public void changPrefab(bool orgeOrtrap,GameObject prelab)
    {
        modelIndex(prelab);
    }


    private void modelIndex(GameObject prelabModle)
    {
        if (oldClonObj)
        {
            // The previous clone is destroyed so that only one model is on display at a time.
            Destroy(oldClonObj);
        }
        // modle index
        foreach (GameObject single in objParents)
        {
            // A slot matches when its name without "GUI_" equals the prefab name, so "GUI_X"
            // matches a prefab named "X"; with no match, the last defaultObj is reused.
            if (single.name.Replace("GUI_", string.Empty) == prelabModle.name)
            {
                defaultObj = single;
                break;
            }
        }

        GameObject clone_OBJ = GameObject.Instantiate(prelabModle, defaultObj.transform.localPosition, defaultObj.transform.rotation) as GameObject;
        clone_OBJ.transform.parent = defaultObj.transform;
        // The clone is reset to the slot's local origin and unit scale, so it sits exactly on the
        // slot.
        clone_OBJ.transform.localPosition = new Vector3(0, 0, 0);
        clone_OBJ.transform.localScale = new Vector3(1, 1, 1);
        oldClonObj = clone_OBJ;

    }
}
