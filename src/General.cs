using System;
using System.Globalization;

/// <summary>
/// Helpers that the pages share: text and date formatting and the report pieces.
/// </summary>
public class General
{
    /// <summary>"mini PROJECT on web" becomes "Mini Project On Web".</summary>
    public static string ToProperCase(string text)
    {
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.Trim().ToLower());
    }

    /// <summary>Section 1 is "A", 2 is "B" and so on.</summary>
    public static string GetSectionName(int sectionId)
    {
        return ((char)('A' + sectionId - 1)).ToString();
    }
}
