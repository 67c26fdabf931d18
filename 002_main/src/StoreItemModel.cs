/// <summary>
/// 充值列表使用的实体
/// </summary>
public class StoreItemModel
{
	/// <summary>
	/// The I.
	/// </summary>
	public int ID;
	
	/// <summary>
	/// The name of the big icon.
	/// </summary>
	public string bigIconName;
	
	/// <summary>
	/// The name of the small icon.
	/// </summary>
	public string smallIconName;
	
	/// <summary>
	/// The price.
	/// </summary>
	public string price;
	
	/// <summary>
	/// The title.
	/// </summary>
	public string title;
	
	/// <summary>
	/// The description.
	/// </summary>
	public string description;
	
	/// <summary>
	/// The name of the button icon.
	/// </summary>
	public string buttonIconName;
}
