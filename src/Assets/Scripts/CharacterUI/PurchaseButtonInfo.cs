// One gem-pack button of the shop (ShopManage.PurchaseButtonInfoList).
using UnityEngine;

public class PurchaseButtonInfo : MonoBehaviour
{
	public UILabel MoneyLabel;
	public UILabel SPLabel;
	public string PurchaseID;
}
