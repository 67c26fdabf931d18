public static partial class Extensions
{
    /// <summary>
    /// Uses int.Parse, so null, non-numeric or out-of-range text throws.
    /// </summary>
    public static int ToInt(this string str)
    {
        return int.Parse(str);
    }
}
