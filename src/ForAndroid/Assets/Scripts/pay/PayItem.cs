/*
 * Plain record describing one purchasable item and the order ID of its current purchase attempt;
 * the manager looks items up by index and sends the pay code to the channel.
 */
using System;
using UnityEngine;

/// <summary>  
/// 内购项  
/// </summary>  
public class PayItem
{
	public	int 		index = 0;				// 序号，自定义.用于表示界面列表顺序等
	public	string		id = string.Empty;		// Item  类型(产品ID, 短代ID...)
	public	string		name = string.Empty;	// Item  显示名称
	public	double		cash = 0.0;     		// Item  售价(暂时用不到,只需在商店后台注册该价)
	public	int			amount = 1;     		// 这种情况下一般为1
	public	string		paycode = string.Empty;	// Item  运营商对应的计费代码
	public  int[]       others;					// Item  客户端附加值,1--时效(单位/小时),2--货币数量
	public  string      orderId = string.Empty;	// Item  订单Id -- 用来区分某一次中断的交易 (苹果可能会维护中断的交易)

	/// <summary>
	/// amount is set to 1 whatever is passed; _others is an empty array when no extras are given.
	/// </summary>
	public PayItem(int _index, string _id, string _name, double _cash, string _paycode, params int[] _others)
	{
		index		= _index;
		id			= _id;
		cash		= _cash;
		name		= _name;
		amount  	= 1;
		paycode		= _paycode;
		others		= _others;
	}
	
	public void CreateOrderID()
	{
		// Fourteen-digit local timestamp, an underscore, then a random number from 100 to 999999,
		// because the int overload of Range excludes its upper bound.
		orderId = string.Empty+
			  DateTime.Now.ToString("yyyyMMddHHmmss")+
			  "_"+
			  UnityEngine.Random.Range(100,1000000);
	}
	
	public string Description()
	{
		return string.Format("<PayItem> index: {0}, name: {1}, cash: {2}, amount: {3}, paycode: {4}", index, name, cash, amount, paycode);
	}
}
