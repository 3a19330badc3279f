/*
 * Builds the list of exchange entries inside a container. SetData creates one prefab per row, with
 * cost1 as the given side and award1 as the received side, and keeps each controller. Close
 * destroys them and empties the list, and destroy does the same.
 */
using UnityEngine;
using System.Collections.Generic;
public class EggGameQuestion : MonoBehaviour {
	[SerializeField]
	private GameObject pref;
	[SerializeField]
	private RectTransform container;
	private List<EggGameExchange> listCellData=new List<EggGameExchange>();

	/// <summary>
	/// Appends to any existing entries, so call Close first to replace them.
	/// </summary>
	public void SetData(List<Base_plan_egg> ListData){
		foreach (var data in ListData) {
			EggGameExchangeVo vo=new EggGameExchangeVo();
			vo.orginData=data.cost1;
			vo.exchangeData=data.award1;
			GameObject obj=GameObject.Instantiate<GameObject>(pref);
			// false keeps the prefab's local layout instead of its world position.
			obj.GetComponent<RectTransform>().SetParent(container,false);
			var controller=obj.GetComponent<EggGameExchange>();
			controller.Data=vo;
			listCellData.Add(controller);
		}
	}

	public void Close(){
		if(listCellData!=null){
			foreach (var cells in listCellData) {
				GameObject.Destroy(cells.gameObject);
			}
			listCellData.Clear();
		}
	}
	void OnDestroy(){
		Close();
	}
}
