/*
 * Shows either the list of teams or the player's own team, switching between the two views on
 * server notifications. On enable it renders team data already held in the user data when it is
 * marked loaded; otherwise it requests it. The list and info handlers fill their grids by cloning
 * prefabs. While filling the member list, the panel finds the local player by nickname and keeps
 * that entry and post, which then gate inviting, publishing the bulletin and opening the
 * per-member action popup. Create and bulletin buttons lose their collider while a request is
 * pending, and the reply handlers turn it back on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using JALMENO.RPC;
public class TeamPanel : AbsNode {
	public GameObject pTeamList;
	public GameObject pTeamListGrid;
	public GameObject pTeamInfo;
	public GameObject pTeamInfoGrid;
	
	public GameObject btnCreateTeam;
	public GameObject pCreateTeam;
	public UIInput createTeamName;
	public GameObject btnCloseCreateTeam;
	public UILabel teamNameLabel;
	public GameObject btnCreateTeamConfirm;
	
	public UIGrid teamListGrid;
	public GameObject teamListPrefab;
	
	public UILabel teamName;
	public UILabel teamScore;
	public UILabel teamNum;
	public UILabel teamCaptainName;
	public UIInput teamBulletin;
	public UILabel teamBulletinLable;
	public GameObject btnPublishBulletin;
	public GameObject btnTeamChat;
	public GameObject btnDisbandTeam;
	
	public GameObject disbandTeamSprite;
	public GameObject quitTeamSprite;
	
	public UIGrid memListGrid;
	public GameObject memListPrefab;
	
	public UIInput addMemNick;
	public GameObject btnInviteJoinTeam;
	
	public TeamMemInfoFunction functionPanel;

	/// <summary>
	/// This is the local player's entry from the last member list. It stays null until a team info
	/// refresh contains the player's nickname.
	/// </summary>
	private TeamMemInfoData me;
	
	private int teamType;
	
	/// <summary>
	/// Both views start hidden until team data arrives, and the bulletin input stays uneditable
	/// until the player is found to be captain. The inputs' starting texts are captured here so
	/// rejected input can be reset to them.
	/// </summary>
	public override void OnAwake ()
	{
		UIEventListener.Get(btnCreateTeam).onClick = ShowCreateTeamPanel;
		UIEventListener.Get(btnCreateTeamConfirm).onClick = CreateTeam;
		UIEventListener.Get(btnPublishBulletin).onClick = PublishBulletin;
		UIEventListener.Get(btnDisbandTeam).onClick = DisbandTeam;
		UIEventListener.Get(btnInviteJoinTeam).onClick = InviteJoinTeam;
		UIEventListener.Get(btnCloseCreateTeam).onClick = CloseCreateTeamPanel;

		functionPanel.gameObject.SetActive(false);
		pCreateTeam.SetActive(false);
		
		pTeamList.SetActive(false);
		pTeamListGrid.SetActive(false);
		pTeamInfo.SetActive(false);
		pTeamInfoGrid.SetActive(false);
		teamBulletin.collider.enabled = false;
		
		teamNamePre = createTeamName.text;
		bulletinPre = teamBulletin.text;
		addMemPre = addMemNick.text;
		
	}	
	
	/// <summary>
	/// position is the post copied from the local player's entry and is 0 until team info arrives,
	/// so both checks return false before then.
	/// </summary>
	private bool IsCaptain(){
		return position == 512;
	}
	private bool IsOffical(){
		return position == 1;
	}
	
	/// <summary>
	/// Only a captain or official can invite. The nick must be 1 to 7 characters and pass
	/// IsNormalPunctuation, otherwise the input is reset to its starting text. For example, an
	/// 8-letter nick returns without sending.
	/// </summary>
	private void InviteJoinTeam(GameObject go){
		if(IsCaptain() || IsOffical()){
			if(addMemNick.text.Length == 0 || addMemNick.text.Length >7){
				btnInviteJoinTeam.collider.enabled = true;
				return;
			}
			if(!StringUtil.IsNormalPunctuation(addMemNick.text)){
				addMemNick.text = addMemPre;
				btnInviteJoinTeam.collider.enabled = true;
				return;
			}
			TeamAction.InviteJoinTeam(addMemNick.text);
		}
	}
	/// <summary>
	/// The same DisbandTeam request is sent for captains and other members. Only the confirmation
	/// text differs, asking to disband for a captain and to quit otherwise.
	/// </summary>
	private void DisbandTeam(GameObject go){
		AlertWindowProcess enter = new AlertWindowProcess(AlertWindowProcess.ProcessType.OK_CANCEL, () => {
			TeamAction.DisbandTeam();			
		}, () => {
						
		});
		
		if(me.IsCaptain()){
			MsgBoxWindow.defaultIns.ShowMsgBox(string.Empty, GameTip.GetTip("TEAM_DISBAND_ENSURE"), enter, true);
		}else{
			MsgBoxWindow.defaultIns.ShowMsgBox(string.Empty, GameTip.GetTip("TEAM_QUIT_ENSURE"), enter, true);
		}
	}
	
	/// <summary>
	/// The collider goes off first to block repeat clicks. Each rejection path turns it back on,
	/// while a sent request leaves it off until OnCreateTeamRet.
	/// </summary>
	private void CreateTeam(GameObject go){
		btnCreateTeamConfirm.collider.enabled = false;
		if(createTeamName.text.Length == 0 || createTeamName.text.Length >7){
			btnCreateTeamConfirm.collider.enabled = true;
			return;
		}
		if(!StringUtil.IsNormalPunctuation(createTeamName.text)){
			teamNameLabel.text = teamNamePre;
			btnCreateTeamConfirm.collider.enabled = true;
			return;
		}
		TeamAction.CreateTeam(createTeamName.text);
		pCreateTeam.SetActive(false);
	}
	
	/// <summary>
	/// Create-team reply: it restores the name label and re-enables the confirm button whatever the
	/// result.
	/// </summary>
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.CREATE_TEAM_RET)]
	private void OnCreateTeamRet(int guildid, int type){
		teamNameLabel.text = teamNamePre;
		btnCreateTeamConfirm.collider.enabled = true;
	}
	
	/// <summary>
	/// Captain only. The bulletin must be 1 to 100 characters, and text with other characters is
	/// replaced by the last known bulletin.
	/// </summary>
	private void PublishBulletin(GameObject go){
		if(IsCaptain()){
			btnPublishBulletin.collider.enabled = false;
			if(teamBulletin.text.Length == 0 || teamBulletin.text.Length >100){
				btnPublishBulletin.collider.enabled = true;
				return;
			}
			if(!StringUtil.IsNormalPunctuation(teamBulletin.text)){
				teamNameLabel.text = bulletinPre;
				teamBulletin.text = bulletinPre;
				btnPublishBulletin.collider.enabled = true;
				return;
			}
			TeamAction.PublishBulletin(teamBulletin.text);
		}
	}
	
	private void ShowCreateTeamPanel(GameObject go){
		pCreateTeam.SetActive(true);
	}
	private void CloseCreateTeamPanel(GameObject go){
		pCreateTeam.SetActive(false);
	}
	
	/// <summary>
	/// These hold the inputs' starting texts from OnAwake. bulletinPre is also replaced whenever
	/// the server supplies a non-empty bulletin.
	/// </summary>
	private string teamNamePre;
	private string bulletinPre;
	private string addMemPre;
	
	
	private int position;
	
	/// <summary>
	/// Cached data is used only when the user data marks it as already fetched. Otherwise a fresh
	/// GetTeamInfo request is sent.
	/// </summary>
	public override void OnEnableIt ()
	{
		LobbyUserInfo pud = UserDataHelper.GetPrivateUserData();
		if(pud.teamInfoData != null && pud.teamInfoData.getAlready) {
			FlushTeamInfo(pud.teamInfoData.teamName, pud.teamInfoData.teamType, pud.teamInfoData.teamMems, pud.teamInfoData.teamScore, 
		              		pud.teamInfoData.bulletin, pud.teamInfoData.state);		
		}
		else{
			TeamAction.GetTeamInfo();
		}
	}
	
	public override void OnDisableIt ()
	{
	}
	
	public override System.Enum GetTargetMark (){
		return null;
	}
	
	/// <summary>
	/// The panel switches to the list view before parsing, so an empty string leaves an empty list
	/// showing. Teams are separated by ';', for example "a;b" gives two rows.
	/// </summary>
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_TEAM_LIST)]
	private void FlushTeamList(string teamList){
		pTeamList.SetActive(true);
		pTeamListGrid.SetActive(true);
		pTeamInfo.SetActive(false);
		pTeamInfoGrid.SetActive(false);
		
		if(string.IsNullOrEmpty(teamList)){
			//没有战队
			return;
		}
		List<TeamInfoData> dataList = new List<TeamInfoData>();
		
		string[] strArr = teamList.Split(';');
		foreach(string str in strArr){
			TeamInfoData data = new TeamInfoData(str);
			dataList.Add(data);
		}
			
		if(dataList.Count > 0){
			ContentListHelper.CloneEnumerator<TeamInfoContent, List<TeamInfoData>, int>(SetTeamListData, dataList, this, teamListPrefab, teamListGrid, dataList.Count, false);
		}
	}
	
	/// <summary>
	/// CloneEnumerator calls this for each clone, and it fills clone idx from the entry at the same
	/// index.
	/// </summary>
	public void SetTeamListData(TeamInfoContent clones, List<TeamInfoData> packets, int idx){
		clones.SetData(packets[idx]);
	}
	
	
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.PUBLISH_TEAM_BULLETIN)]
	private void OnPublishBulletin(bool ret){
		btnPublishBulletin.collider.enabled = true;
	}
	
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.DISBAND_TEAM_RET)]
	private void OnDisbandTeam(bool ret){
		btnDisbandTeam.collider.enabled = true;
	}
	
	/// <summary>
	/// This overload takes an already parsed member list, used for cached data. A state of -1 or an
	/// empty team name leaves the panel untouched.
	/// </summary>
	private void FlushTeamInfo(string teamName, int teamType, List<TeamMemInfoData> memList, int score, string bulletin, int state){
		if(state == -1){
			return;
		}
		if(string.IsNullOrEmpty(teamName)){
			//没有战队
			return;
		}
		
		pTeamList.SetActive(false);
		pTeamListGrid.SetActive(false);
		pTeamInfo.SetActive(true);
		pTeamInfoGrid.SetActive(true);
		
		this.teamName.text = teamName;
		this.teamType = teamType;
		teamScore.text = score.ToString();
		if(!string.IsNullOrEmpty(bulletin)){
			this.teamBulletin.text = bulletin;
			this.bulletinPre = bulletin;
		}
		
		teamNum.text = memList.Count.ToString();
		foreach(TeamMemInfoData info in memList){
			if(info.IsCaptain()){
				teamCaptainName.text = info.nick;
			}
			// The local player is matched by nickname. Their entry sets me and position and
			// decides whether the quit or disband sprite shows. If the nickname is absent, earlier
			// values remain.
			if(UserDataHelper.GetPrivateUserData().nickName.Equals(info.nick)){
				me = info;
				position = info.post;
				if(info.IsCaptain()){
					teamBulletin.collider.enabled = true;
					quitTeamSprite.gameObject.SetActive(false);
					disbandTeamSprite.gameObject.SetActive(true);
				}else{
					quitTeamSprite.gameObject.SetActive(true);
					disbandTeamSprite.gameObject.SetActive(false);
				}
			}
		}
		
		// Old member rows are cleared before cloning so repeated refreshes don't stack rows.
		ContentListHelper.ClearAll(memListGrid, true);
		
		if(memList.Count > 0){
			ContentListHelper.CloneEnumerator<TeamMemInfoContent, List<TeamMemInfoData>, int>(SetMemListData, memList, this, memListPrefab, memListGrid, memList.Count, false);
		}
	}
	
	/// <summary>
	/// Server push of the player's team, where memList holds ';'-separated member records. For
	/// example, "x;y;z" sets teamNum to 3 and builds three rows.
	/// </summary>
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_TEAM_INFO)]
	private void FlushTeamInfo(string teamName, int teamType, string memList, int score, string bulletin, int state){
		if(state == -1){
			return;
		}
		if(string.IsNullOrEmpty(teamName)){
			//没有战队
			return;
		}
		
		pTeamList.SetActive(false);
		pTeamListGrid.SetActive(false);
		pTeamInfo.SetActive(true);
		pTeamInfoGrid.SetActive(true);
		
		this.teamName.text = teamName;
		this.teamType = teamType;
		teamScore.text = score.ToString();
		if(!string.IsNullOrEmpty(bulletin)){
			this.teamBulletin.text = bulletin;
			this.bulletinPre = bulletin;
		}
		
		string[] memArr = memList.Split(';');
		teamNum.text = memArr.Length.ToString();
		List<TeamMemInfoData> dataList = new List<TeamMemInfoData>();
		
		foreach(string str in memArr){
			TeamMemInfoData data = new TeamMemInfoData(str);
			dataList.Add(data);
			if(data.IsCaptain()){
				teamCaptainName.text = data.nick;
			}
			
			if(UserDataHelper.GetPrivateUserData().nickName.Equals(data.nick)){
				me = data;
				position = data.post;
				if(data.IsCaptain()){
					teamBulletin.collider.enabled = true;
					quitTeamSprite.gameObject.SetActive(false);
					disbandTeamSprite.gameObject.SetActive(true);
				}else{
					quitTeamSprite.gameObject.SetActive(true);
					disbandTeamSprite.gameObject.SetActive(false);
				}
			}
		}
		
		// 清除旧数据
		ContentListHelper.ClearAll(memListGrid, true);
		if(dataList.Count > 0){
			ContentListHelper.CloneEnumerator<TeamMemInfoContent, List<TeamMemInfoData>, int>(SetMemListData, dataList, this, memListPrefab, memListGrid, dataList.Count, false);
		}
	}
	
	/// <summary>
	/// Each row receives this panel along with its member entry.
	/// </summary>
	public void SetMemListData(TeamMemInfoContent clones, List<TeamMemInfoData> packets, int idx){
		clones.SetData(this, packets[idx]);
	}
	
	/// <summary>
	/// The entries are compared by reference, so tapping the local player's own row does nothing.
	/// Any other row opens the action popup set up with the local player's post.
	/// </summary>
	public void ShowTeamMemFunction(TeamMemInfoContent memInfo){
		if(me == memInfo.memInfo){
			return ;
		}
		
		functionPanel.gameObject.SetActive(true);
		functionPanel.Init(position, memInfo);
	}
	
	
}
