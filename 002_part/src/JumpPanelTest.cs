/*
 * Builds a jump request as JSON text from its fields and passes it with SendMessage to the scene
 * object named SDKLinkUI; if no such object exists, only a log line results. SetDepth and
 * AddMethod fill the optional fields and ClearData resets them, so the setters must run before
 * either send method reads them.
 */
using UnityEngine;


public class JumpPanelTest : MonoBehaviour {
	public string order=null;
	public GameObject LinkObject;
	public string depth;
	public string ttt;
	public string pageName="RolesPanel";
	public string method=null;
	public string vector=null;
	public string paragma=null;
	
	public void ClearData(){
		Debug.Log ("ClearData");
		depth = method = vector = paragma = null;
	}
	public void SetDepth(){
		depth="2000";
	}
	public void AddMethod(){
		method="RefreshPage";
		paragma="102";
	}
	public void AddOneParagma(){
	}
	public void SendItem(){
		LinkObject = GameObject.Find("SDKLinkUI");
		if(LinkObject!=null){
			LinkObject.SendMessage ("giveUserReward",ttt);
		}
	}
	public void AddLotParagma(){
		Debug.Log ("sendMessage");
		// Example after SetDepth and AddMethod:
		// {"pageName":"RolesPanel","depth":2000,"method":"RefreshPage","param":{"roleId":102}};
		// paragma only decides whether the fixed param appears.
		order="{\"pageName\":\"RolesPanel\"";
		if(depth!=null)
			order += ",\"depth\":"+depth;
		if(method!=null){
			order+=",\"method\":\""+method+"\"";
			if(paragma!=null)
				order+=",\"param\":{\"roleId\":102}";
		}
		order+="}";
		Debug.Log ("order is "+order);
		LinkObject = GameObject.Find("SDKLinkUI");
		if(LinkObject!=null){
			LinkObject.SendMessage ("JumpIntoGameType",order);
		}else {
			Debug.Log ("not find");
		}
	}
	public void SendMessagetolink(){
		Debug.Log ("sendMessage");

		order="{\"pageName\":\"RolesPanel\"";
		if(depth!=null)
			order += ",\"depth\":"+depth;
		if(method!=null){
			order+=",\"method\":\""+method+"\"";
			if(paragma!=null)
				order+=",\"param\":\"{\\\"roleId\\\":102}\"";
		}
		order+="}";
		
		Debug.Log ("order is "+order);
		LinkObject = GameObject.Find("SDKLinkUI");
		if(LinkObject!=null){
			LinkObject.SendMessage ("JumpIntoGameType",order);
		}else {
			Debug.Log ("not find");
		}
		
	}
}
