using GameEvent;

public class PetDownloadEvent : GameEvent.GameEvent {
    public const string _TAG = "PetDownloadEvent";

    public PetDownloadEvent() : base ("PetDownloadEvent") {}
}
