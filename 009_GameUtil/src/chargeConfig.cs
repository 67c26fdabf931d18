using System;

/// <summary>
/// The price of one charge (a row of the config chargeConfig): in money when money is above 0,
/// paid through the billing SDK; otherwise costCount of the item costItemId (diamonds or coins),
/// paid from the player's own items.
/// </summary>
[Serializable]
public class chargeConfig
{
	public int id;
	public string name = "";
	public float money;
	public int costItemId;
	public int costCount;
}
