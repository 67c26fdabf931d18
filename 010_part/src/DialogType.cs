/// <summary>
/// The buttons of ConfirmDialogUI. OkCancel (RoleDownloadUI's "cancel the download?") asks the
/// same two-button question as Double_Button (PetDownloadUI's), so the two are one value.
/// </summary>
public enum DialogType
{
    Double_Button = 0,
    OkCancel = Double_Button,
}
