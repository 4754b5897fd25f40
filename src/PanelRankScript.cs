/*
 * Requests the room's match records over the login socket, connecting first if needed, and adds
 * one PanelRankItem row per report under rankItemsParent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Script.Net;
using Assets.Script.Net.request;
using Assets.Script.Net.response;

public class PanelRankScript : MonoBehaviour {
	public GameObject rankItemsParent;
	ArrayList rankData;
	// Use this for initialization
	void Start () {
		if(!SocketClients.loginIns.IsConnected)
		{
			// Registered before Connect so the open event is not missed. The request and the
			// COMBAT subscription wait until that event fires.
			SocketClients.loginIns.OnOne("open", ret =>
				{
					Hashtable dataHashTable = new Hashtable();
					dataHashTable["roomId"] = GlobalDataScript.loginResponseData.roomId;
					SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("user", "getRecord", dataHashTable));
					SocketClients.loginIns.On(AbsResponse.COMBAT, SetReData);
				});
			SocketClients.loginIns.url = GlobalDataScript.loginResponseData.gameUrl;
			SocketClients.loginIns.Connect();
		}
		else
		{
			Hashtable dataHashTable = new Hashtable();
			dataHashTable["roomId"] = GlobalDataScript.loginResponseData.roomId;
			SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("user", "getRecord", dataHashTable));
			SocketClients.loginIns.On(AbsResponse.COMBAT, SetReData);
		}
	}

	public void SetReData(AbsResponse obj) {

		// CreateItem does nothing when this list is null.
		rankData = obj.table.GetList ("reports");
		CreateItem ();
	}
		
	void CreateItem() {
		if (rankData != null) {
			int length = rankData.Count;

			for (int i = 0; i < length; i++) {
				PanelRankItemScript rankItem = GameObjectManagerScript.getInstance ().LoadPerfabByName ("PanelRankItem",rankItemsParent.transform).GetComponent<PanelRankItemScript> ();
				// Moving each new row to the front reverses the order, so reports A, B, C are
				// shown as C, B, A.
				rankItem.transform.SetSiblingIndex(0);
				Hashtable temTable = (Hashtable)rankData [i];
				if (rankItem != null) {
					rankItem.SetData (temTable, i);
				}
			}
		}
	}
	public void OnClickClosePanel() {
		Destroy (this.gameObject);
	}
}
