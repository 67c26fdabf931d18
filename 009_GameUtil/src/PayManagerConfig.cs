/// <summary>
/// The price of a pay-config id, as the role, weapon and prop screens ask for it (the same table
/// as PayConfigManager).
/// </summary>
public class PayManager
{
	public static PayConfigItem getConfig(int id)
	{
		return PayConfigManager.getPayConfig(id);
	}
}
