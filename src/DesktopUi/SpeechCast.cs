namespace ZalveTix.DesktopUi;

/// <summary>The four named Tutorial speakers. The speaker is recognised by the
/// name contained in the display name of the line being shown.</summary>
internal static class SpeechCast
{
    public const int Konrad = 0;
    public const int Gerlinde = 1;
    public const int Hubert = 2;
    public const int Lena = 3;

    /// <summary>0..3 when the display name contains one of the four named
    /// speakers, otherwise -1.</summary>
    public static int Find(string who)
    {
        // Checks run in order, so a name containing two speakers resolves to the earlier one.
        if (who == null)
            return -1;
        if (who.Contains("Konrad"))
            return Konrad;
        if (who.Contains("Gerlinde"))
            return Gerlinde;
        if (who.Contains("Hubert"))
            return Hubert;
        if (who.Contains("Lena"))
            return Lena;
        return -1;
    }
}
