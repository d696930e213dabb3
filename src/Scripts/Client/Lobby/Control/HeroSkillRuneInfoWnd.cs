/*
 * Shows one hero's skill groups in the lobby and lets the player step through unlocked heroes with
 * the arrows. SetPanelData takes the hero from the previous panel, and InitRole sets the name
 * label and passes the hero to every SkillGroup. Leaving a hero, by arrow or by closing, first
 * sends a skill selection if any group reports a change.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkillRuneInfoWnd : PanelContent {
  
  public UIGrid runeList;

  public SkillGroup[] skillGroups;

  public GameObject leftArrow;

  public GameObject rightArrow;

  public UILabel heroName; 
 
  private StaticData.RoleAct role;
  private Rune runePrefab;
  
  public override void OnInit() {
    runePrefab = PrefabSet.GetPrefab<Rune>();
    // Both arrows share one handler, which tells them apart by comparing the clicked object's name
    // with rightArrow's name.
    UIEventListener.Get(rightArrow).onClick = OnNextBeforeClick;
    UIEventListener.Get(leftArrow).onClick = OnNextBeforeClick;
  }

  public override void OnBeforeCloseContent() {
  }

  public override void OnCloseContent() {
    SendSelectSkill();
    runeList.gameObject.SetActive(false);
  }
  
  public override void SetPanelData(TabPanel tab, PanelContent beforeContent){
    CharactarSwitch.Destroy3D();
    InitRole((StaticData.RoleAct)beforeContent.GetPanelData());
  }

  public override System.Enum GetTargetMark()
  {
    return null;
  }
  
  public override object GetPanelData() {
    return role;
  }

  /// <summary>
  /// Finds the current hero among the keys of openAvator and takes the next or previous key,
  /// wrapping around: with keys [A, B, C], right on C gives A and left on A gives C. A lone hero,
  /// or one not among the keys, leaves newRole unchanged or AnyOne, and the handler returns.
  /// </summary>
  private void OnNextBeforeClick(GameObject obj) {
    LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
    StaticData.RoleAct[] keys = new StaticData.RoleAct[user.openAvator.Count];
    user.openAvator.Keys.CopyTo(keys, 0);
    StaticData.RoleAct newRole = StaticData.RoleAct.AnyOne;

    if(obj.name == rightArrow.name) {
      for(int i=0; i<keys.Length; i++) {
        if(keys[i] == role) {
          newRole = keys[i + 1 >= keys.Length ? 0 : i+1];
        }
      } 
    }else {
      for(int i=0; i<keys.Length; i++) {
        if(keys[i] == role) {
          newRole = keys[i - 1 < 0 ? keys.Length - 1 : i-1];
        }
      }
    }

    if(newRole == role || newRole == StaticData.RoleAct.AnyOne) {
      return;
    }

    // Closing first sends the old hero's pending skill change before the groups are reinitialised
    // for the new hero.
    OnCloseContent();
    InitRole(newRole);
  } 

  private void SendSelectSkill(){
    bool changed = false;
    string skills = string.Empty;
    
    LobbyUserInfo privateInfo = UserDataHelper.GetPrivateUserData();
    // Every group is asked, with no early exit, so each group's IsChangedAndSave runs; one request
    // is sent if any group reports a change.
    foreach(SkillGroup group in skillGroups){
      if(group.IsChangedAndSave())
        changed = true;
    }

    if(changed){
      JALMENO.RPC.PersonAction.SendSelectSkill(skills);
    }   
  }

  public void InitRole(StaticData.RoleAct role) {
    this.role = role;
    heroName.text = HeroAttrHelper.GetHeroAttr((int)role).name;

    for(int i=0; i<skillGroups.Length; i++){
      // Groups are keyed by position, "1", "2", ... for indexes 0, 1, ...
      skillGroups[i].InitSkill((i + 1).ToString(), role);
    }
  }
}
