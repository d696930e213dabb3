/// <summary>
/// Holds copied text in one static instance; Parse returns the last Copy, or empty before any copy.
/// </summary>
public class Clipboard
{
    public string clipText = string.Empty;
    private static Clipboard inst = new Clipboard();

    public static void Copy(string text)
    {
        inst.clipText = text;
    }

    public static string Parse()
    {
        return inst.clipText;
    }
}
