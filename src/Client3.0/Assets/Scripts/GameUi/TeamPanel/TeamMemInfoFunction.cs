/*
 * Provides the action popup for one team member. TeamPanel opens it through Init, which stores the
 * member row and shows or enables the kick, appoint and change-captain button groups based on the
 * viewer's own post. A captain gets all three groups, an official gets only kick, and every other
 * post value gets none. Each action sends a TeamAction request with the member's nick, some only
 * after an OK/Cancel box, and then hides the popup.
 */
using UnityEngine;
using JALMENO.RPC;
public class TeamMemInfoFunction : MonoBehaviour {
	
	public GameObject btnAddFriend;
	public GameObject btnCheckInfo;
	public GameObject btnKickOut;
	
	public GameObject btnAppointPosition;
	public GameObject btnAppointPositionDown;
	public GameObject btnChangeCaptain;
	
	public GameObject[] kickOutEnable;
	public GameObject[] kickOutDisable;
	
	public GameObject[] appointPostEnable;
	public GameObject[] appointPostDisable;
	
	public GameObject[] changeCaptainEnable;
	public GameObject[] changeCaptainDisable;
	
	private TeamMemInfoContent memInfo;
	
	/// <summary>
	/// Handlers are bound once. Clicking the popup's own root object hides it through the same
	/// Close used after each action.
	/// </summary>
	void Awake () {
		UIEventListener.Get(gameObject).onClick = Close;
		UIEventListener.Get(btnAddFriend).onClick = AddFriend;
		UIEventListener.Get(btnCheckInfo).onClick = CheckInfo;
		UIEventListener.Get(btnKickOut).onClick = KickOut;
		UIEventListener.Get(btnAppointPosition).onClick = AppointPosition;
		UIEventListener.Get(btnAppointPositionDown).onClick = AppointPositionDown;
		UIEventListener.Get(btnChangeCaptain).onClick = ChangeCaptain;
	}
	
	/// <summary>
	/// post is the viewer's post, not the selected member's. The selected member's post is read
	/// from memInfo.memInfo.post, so memInfo must be set before this runs, as Init does.
	/// </summary>
	private void ShowPostFunction(int post){
		switch((StaticData.TeamPosition)post){
		case StaticData.TeamPosition.TEAM_POST_CAPTAIN:
			foreach(GameObject o in kickOutDisable){
				o.SetActive(false);
			}
			foreach(GameObject o in kickOutEnable){
				o.SetActive(true);
			}
			
			foreach(GameObject o in appointPostDisable){
				o.SetActive(false);
			}
		
			// When the selected member's post is 1, the captain sees only the demote button and
			// the promote group is hidden with its collider off. Any other member post shows
			// promote and hides demote.
			if(memInfo.memInfo.post == 1){
				btnAppointPositionDown.SetActive(true);
				btnAppointPositionDown.collider.enabled = true;
				
				foreach(GameObject o in appointPostEnable){
					o.SetActive(false);
				}
				
				btnAppointPosition.collider.enabled = false;
			}else{
				btnAppointPositionDown.SetActive(false);
				btnAppointPositionDown.collider.enabled = false;
				foreach(GameObject o in appointPostEnable){
					o.SetActive(true);
				}
				
				btnAppointPosition.collider.enabled = true;
			}
			
			foreach(GameObject o in changeCaptainDisable){
				o.SetActive(false);
			}
			foreach(GameObject o in changeCaptainEnable){
				o.SetActive(true);
			}
			
			btnKickOut.collider.enabled = true;
			btnChangeCaptain.collider.enabled = true;
			break;
		// An official may kick but cannot appoint posts or hand over the captaincy, so those
		// colliders are turned off as well as their sprites swapped.
		case StaticData.TeamPosition.TEAM_POST_OFFICIAL:
			foreach(GameObject o in kickOutDisable){
				o.SetActive(false);
			}
			foreach(GameObject o in kickOutEnable){
				o.SetActive(true);
			}
			
			foreach(GameObject o in appointPostDisable){
				o.SetActive(true);
			}
			foreach(GameObject o in appointPostEnable){
				o.SetActive(false);
			}
			
			foreach(GameObject o in changeCaptainDisable){
				o.SetActive(true);
			}
			foreach(GameObject o in changeCaptainEnable){
				o.SetActive(false);
			}
			
			btnKickOut.collider.enabled = true;
			btnAppointPosition.collider.enabled = false;
			btnChangeCaptain.collider.enabled = false;
			break;
		// Unrecognised post values fall through to the same state as a normal member: all three
		// actions are shown as disabled and are not clickable.
		case StaticData.TeamPosition.TEAM_POST_NORMAL:
		default:
			foreach(GameObject o in kickOutDisable){
				o.SetActive(true);
			}
			foreach(GameObject o in kickOutEnable){
				o.SetActive(false);
			}
			
			foreach(GameObject o in appointPostDisable){
				o.SetActive(true);
			}
			foreach(GameObject o in appointPostEnable){
				o.SetActive(false);
			}
			
			foreach(GameObject o in changeCaptainDisable){
				o.SetActive(true);
			}
			foreach(GameObject o in changeCaptainEnable){
				o.SetActive(false);
			}
			
			btnKickOut.collider.enabled = false;
			btnAppointPosition.collider.enabled = false;
			btnChangeCaptain.collider.enabled = false;
			break;
		}
	}
	
	
	private void AddFriend(GameObject _go){
		
	}
	private void CheckInfo(GameObject _go){
		
	}
	/// <summary>
	/// Only OK sends the kick request and closes the popup. Cancel leaves the popup open with
	/// nothing sent.
	/// </summary>
	private void KickOut(GameObject _go){
		AlertWindowProcess enter = new AlertWindowProcess(AlertWindowProcess.ProcessType.OK_CANCEL, () => {
			TeamAction.KickOutTeamMember(memInfo.GetNick());
			Close(gameObject);
		}, () => {
						
		});
		MsgBoxWindow.defaultIns.ShowMsgBox(string.Empty, GameTip.GetTip("TEAM_KICKOUT_ENSURE"), enter, true);
	}
	/// <summary>
	/// Promotion sends post 1 at once with no confirmation. Demotion below sends post 0, but only
	/// after the confirm box.
	/// </summary>
	private void AppointPosition(GameObject _go){
		TeamAction.AppointPosition(memInfo.GetNick(), 1);
		Close(gameObject);
	}
	private void AppointPositionDown(GameObject _go){
		AlertWindowProcess enter = new AlertWindowProcess(AlertWindowProcess.ProcessType.OK_CANCEL, () => {
			TeamAction.AppointPosition(memInfo.GetNick(), 0);
			Close(gameObject);
		}, () => {
						
		});
		MsgBoxWindow.defaultIns.ShowMsgBox(string.Empty, GameTip.GetTip("TEAM_POSTDOWN_ENSURE"), enter, true);
	}
	/// <summary>
	/// The captaincy transfer is sent immediately, without a confirmation box.
	/// </summary>
	private void ChangeCaptain(GameObject _go){
		TeamAction.ChangeCaptain(memInfo.GetNick());
		Close(gameObject);
	}
	private void Close(GameObject _go){
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// memInfo is assigned before ShowPostFunction because that method reads the selected member's
	/// post from it.
	/// </summary>
	public void Init(int position, TeamMemInfoContent memInfo){
		this.memInfo = memInfo;
		ShowPostFunction(position);
	}
}
