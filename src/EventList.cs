/*
 * Pairs a currency type with an integer amount, both set by the constructor.
 */
using UnityEngine;
using static USER;

public class EventList
{
	public CurrencyType type;
	public int num;

	public EventList(CurrencyType type, int num){
		this.type = type;
		this.num = num;
	}
}
