
/// <summary>
/// Game event with no payload, identified by the name "PetDownloadEvent" passed to its base.
/// </summary>
public class PetDownloadEvent : GameEvent {
    public const string _TAG = "PetDownloadEvent";

    public PetDownloadEvent() : base ("PetDownloadEvent") {}
}
