// Stand-in for NGUI's NGUIText (NGUI not available here): EscapeSymbols, so typed text shows its brackets instead of being read as markup.
using System.Text;
using System.Text.RegularExpressions;

public static class NGUIText
{
    // Markup NGUI reads inside brackets: colors [RRGGBB] / [RRGGBBAA], [-], styles and their ends, [url=…].
    static readonly Regex Tag = new Regex(@"^\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|-|/?(?:b|i|u|s|c|sub|sup|url)|url=[^\]]*)\]");

    /// <summary>Doubles the '[' that would open a markup tag, so the tag is shown as typed.</summary>
    public static string EscapeSymbols(string text)
    {
        if (text == null) return null;
        StringBuilder sb = new StringBuilder(text.Length + 8);
        for (int i = 0; i < text.Length; ++i)
        {
            if (text[i] == '[' && Tag.IsMatch(text.Substring(i))) sb.Append('[');
            sb.Append(text[i]);
        }
        return sb.ToString();
    }
}
