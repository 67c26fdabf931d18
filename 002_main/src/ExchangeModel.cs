/// <summary>
/// 兑换商品的Item
/// </summary>
public class ExchangeModel
{
	/// <summary>
	/// The exchange item.
	/// </summary>
	public Item exchangeItem;

	/// <summary>
	/// The debris item.
	/// </summary>
	public Item debrisItem;

	/// <summary>
	/// The exchange number.
	/// </summary>
	public int exchangeNum;

	/// <summary>
	/// The is exchange again.
	/// </summary>
	public bool isExchangeAgain;
}
