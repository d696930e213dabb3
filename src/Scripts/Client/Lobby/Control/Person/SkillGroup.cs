/*
 * One skill slot pair for a hero: an enabled skill and a disabled skill, each with its own icon
 * and name. OnChangeEnableSkill swaps the two sides and flips swapSkill, which the click handlers
 * read so that each icon still opens the tip for its own skill. InitSkill records the icon
 * positions that the swap restores, and IsChangedAndSave compares the enabled skill with
 * skillEnableOld.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkillGroup : AbsNode {
  public string skillKey = "0";

  public UITexture skillIconEnable;

  public UILabel skillNameEnable;

  public UITexture skillIconDisable;

  public UILabel skillNameDisable;

  public Color defaultColor = new Color(1.0f, 0.894f, 0.62f, 1.0f);

  internal SkillItem skillEnable;

  private SkillItem skillDisable;

  private SkillItem skillEnableOld;

  private Vector3 oldSkillIconEnablePos;

  private Vector3 oldSkillIconDisablePos;

  private EquipPopupTip equipTip;

  /// <summary>
  /// True after an odd number of swaps, when the two icon objects sit in each other's fields.
  /// </summary>
  private bool swapSkill = false;

  public override void OnAwake() {
    equipTip = PrefabSet.GetPrefab<EquipPopupTip>();
    UIEventListener.Get(skillIconEnable.gameObject).onClick = OnEnableSkillClick;
    UIEventListener.Get(skillIconDisable.gameObject).onClick = OnDisableSkillClick;
  }

  public override void OnEnableIt()
  {
  }

  public override void OnDisableIt()
  {
  }

  public override System.Enum GetTargetMark()
  {
    return null;
  }

  public void OnEnableSkillClick(GameObject obj) {
    // Bound to the object first held in skillIconEnable; after a swap that object is in
    // skillIconDisable and its skill is in skillDisable, so swapSkill picks those.
    ShowTip(swapSkill ? skillDisable : skillEnable, swapSkill ? skillIconDisable : skillIconEnable);
  }

  public void OnDisableSkillClick(GameObject obj) {
    ShowTip(swapSkill ? skillEnable : skillDisable, swapSkill ? skillIconEnable : skillIconDisable);
  }

  private void ShowTip(SkillItem item, UITexture texture) {
    // Position and scale are read from the prefab before reparenting, so the clone keeps the
    // prefab's local layout under this group; closeIsDestroy makes it destroy itself when closed.
    Vector3 localPos = equipTip.transform.localPosition;
    Vector3 localScale = equipTip.transform.localScale;
    EquipPopupTip popup = Instantiate(equipTip) as EquipPopupTip;
    popup.transform.parent = transform;
    popup.transform.localPosition = localPos;
    popup.transform.localScale = localScale;
    popup.closeIsDestroy = true; 
    popup.SetSkillTip(item, texture.mainTexture); 
  }

  public void InitSkill(string key, StaticData.RoleAct role) {
    // OnChangeEnableSkill puts the icons back at these positions, so InitSkill has to run before
    // the first swap.
    oldSkillIconEnablePos = skillIconEnable.transform.localPosition;
    oldSkillIconDisablePos = skillIconDisable.transform.localPosition;
    skillKey = key;

    LobbyUserInfo privateInfo = UserDataHelper.GetPrivateUserData();
    HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr((int)role);
    List<SkillItem> skills = SkillItemHelper.GetKeySkillList(heroAttr.skills, key);
  }

  #region 弃用
  public void MakeGrayscale(Texture2D tex) {
    // Replaces each pixel with its grayscale value and keeps alpha; GetPixels needs a readable
    // texture, and Apply uploads the change.
    Color[] pixs = tex.GetPixels();
    for(int i = 0; i < pixs.Length; i++) {
      float g = pixs[i].grayscale;
      pixs[i] = new Color(g, g, g ,  pixs[i].a);
    }
    tex.SetPixels(pixs);
    tex.Apply();
  }
  #endregion
  [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.EVENT_PACKET.PACKET_SET_RUNE)]
  private void OnSetRune(GameObject target, GameObject rune) {
  }

  public void OnChangeEnableSkill(GameObject[] gos) {
    swapSkill = !swapSkill;
    string name = skillNameEnable.text;
    skillNameEnable.text = skillNameDisable.text;
    skillNameDisable.text = name;

    UITexture ui = skillIconEnable;
    skillIconEnable = skillIconDisable;
    skillIconDisable = ui;

    SkillItem i = skillEnable;
    skillEnable = skillDisable;
    skillDisable = i;

    // After the references are swapped, each icon moves to the position held by its new role.
    skillIconEnable.transform.localPosition = oldSkillIconEnablePos;
    skillIconDisable.transform.localPosition = oldSkillIconDisablePos;
  }

  public bool IsChangedAndSave() {
    // With no enabled skill there is no change; otherwise any difference from skillEnableOld under
    // Equals counts as one.
    return skillEnable == null ? false : !skillEnable.Equals(skillEnableOld);
  }
}
