/*
 * The role pack offered by the role panel's gift button: the all-roles gift screen.
 */
public static class UIPackageRole
{
    public static void Show()
    {
        RoleDoubleGiftUI.Show();
    }
}
