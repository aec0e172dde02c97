/*
 * Ticket shop row. OnClickBuy acts only for the price type "star": if USER.MyInfo.rp is below the
 * price it shows a message, otherwise a confirmation box whose Yes runs Buy. Buy sends one
 * ReqSetUserInfo call that subtracts the price in stars and adds product_amount tickets.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ListItem_ShopTicket : MonoBehaviour {
	
	string idx;
	int product_amount;
	string product_name;
	int price;
	string price_type;
	
	public Text m_ticket;
	public Text m_star;
	
	public void Bind(string idx, string productName, int productAmount, string priceType, int price)
	{
		this.idx = idx;
		this.product_name = productName;
		this.product_amount = productAmount;
		this.price_type = priceType;
		this.price = price;
		
		m_ticket.text = product_name;
		// N0 gives a whole number with group separators, such as 12000 as "12,000".
		m_star.text = string.Format("{0:N0}", price);
	}
	
	public void OnClickBuy()
	{
		if (price_type.Equals ("star")) {
			
			if (USER.MyInfo.rp < price) {
				UIManager.Instance.MessageBox(Lang.Instance.getValue("NotEnoughStars"));
			}
			else {
				UIManager.Instance.MessageBox(Lang.Instance.getValue("Buy"), Lang.Instance.getValue("Shop"), Lang.Instance.getValue("Yes"), Buy, Lang.Instance.getValue("No"), null);
			}
		}
	}
	
	void Buy ()
	{
		// Both entries go in one request: stars decrease by price and tickets rise by
		// product_amount.
		EventList[] list = new EventList[2];
		list[0] = new EventList (USER.CurrencyType.star, -price);
		list[1] = new EventList (USER.CurrencyType.ticket, product_amount);
		
		ProcessManager.Instance.ReqSetUserInfo (list, "Shop", null);
	}
}
