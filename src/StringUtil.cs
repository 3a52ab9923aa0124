/// <summary>
/// Matches a string against a shell-style wildcard, case-insensitive unless asked otherwise.
/// </summary>
public class StringUtil
{
	public static bool WildcardMatch(string s, string wildcard, bool case_sensitive = false)
    {
        // Escapes the pattern, turns * into .* and ? into ., and anchors both ends: 'a*.txt'
        // matches 'ab.txt' but not 'xa.txt'.
        string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(wildcard).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        System.Text.RegularExpressions.Regex reg;
        if (case_sensitive)
        {
            reg = new System.Text.RegularExpressions.Regex(pattern);
        }
        else
        {
            reg = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        return reg.IsMatch(s);
    }
}
