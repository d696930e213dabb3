/*
 * Shows one icon and caption; SetData loads the texture from the GUI/Icon resources folder by
 * name.
 */
using UnityEngine;

public class IconTextInfo : MonoBehaviour {

  public UITexture icon;

  public UILabel text;

  public void SetData(string iconName,string text) {
    icon.mainTexture = Resources.Load("GUI/Icon/" + iconName) as Texture2D;
    this.text.text = text;
  }
}
