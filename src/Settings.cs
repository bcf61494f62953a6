/*
 * Game settings read by the scripts as static fields.
 */
public class Settings
{
    /// <summary>
    /// "French", the texts' own language, or "English".
    /// </summary>
    public static string language = "French";
}
