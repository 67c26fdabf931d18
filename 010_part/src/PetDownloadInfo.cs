/// <summary>
/// Holds a URL together with the Pet it is paired with.
/// </summary>
internal class PetDownloadInfo
{
	public string url;
	public Pet pet;
}
