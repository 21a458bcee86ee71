/*
 * A plain data record with five public fields, filled either one by one after the empty
 * constructor or all at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class History
{
	public int PyChanel;
	public string Time;
	public int Coin;
	public int status;

	public string log;
	public History()
	{
	}
	public History(int PyChanel, string Time, int Coin, int status, string log)
	{
		this.PyChanel = PyChanel;
		this.Time = Time;
		this.Coin = Coin;
		this.status = status;
		this.log = log;
	}
}
