namespace ItemManger
{
	/// <summary>
	/// One kind of item and how many of it the player holds, at which level.
	/// </summary>
	public class Item
	{
		public int itemId;
		public int Count;
		public int Level;
		public string name = "";
		public string spriteName = "";
		public string tag = "";
		public string description = "";
	}
}
