/*
 * The pet pack offered by the role panel's gift button: the all-pets gift screen.
 */
public static class UIPackagePet
{
    public static void Show()
    {
        PetDoubleGiftUI.Show();
    }
}
