using System;
using System.Globalization;
using System.IO;
using System.Web;

/// <summary>
/// Helpers that the pages share: text and date formatting and the report pieces. The helpers of a
/// single page area are in General.&lt;Area&gt;.cs beside this file.
/// </summary>
public partial class General
{
    /// <summary>"mini PROJECT on web" becomes "Mini Project On Web".</summary>
    public static string ToProperCase(string text)
    {
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.Trim().ToLower());
    }

    /// <summary>Extensions the server would run rather than serve: an upload with one is refused.</summary>
    public static readonly string[] ServerExtensions = { ".aspx", ".asmx", ".ashx", ".axd", ".asax", ".ascx", ".master", ".config", ".svc", ".rem", ".soap", ".asp", ".cshtml", ".vbhtml" };

    /// <summary>Section 1 is "A", 2 is "B" and so on.</summary>
    public static string GetSectionName(int sectionId)
    {
        return ((char)('A' + sectionId - 1)).ToString();
    }

    /// <summary>A date typed as dd/MM/yyyy, as the database takes it: yyyy-MM-dd.</summary>
    public static string DateConversion(string date)
    {
        return DateTime.ParseExact(date.Trim(), "d/M/yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
    }

    /// <summary>The date as the pages show it: dd/MM/yyyy.</summary>
    public static string IndianDateFormat(DateTime date)
    {
        return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    }

    /// <summary>The time now in India (UTC+5:30).</summary>
    public static DateTime ConvertUTCTimeToIndianTime()
    {
        return DateTime.UtcNow.AddMinutes(330);
    }

    /// <summary>The academic year running now, which starts in June: "2026-2027".</summary>
    public static string AcadamicYear
    {
        get
        {
            DateTime today = ConvertUTCTimeToIndianTime();
            int start = today.Month >= 6 ? today.Year : today.Year - 1;
            return start + "-" + (start + 1);
        }
    }

    /// <summary>Day 1 is Monday, up to 7, Sunday.</summary>
    public static string GetDay(int day)
    {
        return CultureInfo.InvariantCulture.DateTimeFormat.GetDayName((DayOfWeek)(day % 7));
    }

    public static string ConvertIntegerToRoman(int number)
    {
        string[] tens = { "", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC" };
        string[] units = { "", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX" };
        return tens[number / 10 % 10] + units[number % 10];
    }

    /// <summary>The heading of a report.</summary>
    public static string ReportHead(string title)
    {
        return "<div class='reportHeading1' style='text-align:center;padding:3px'>" + title + "</div>";
    }

    /// <summary>The buttons under a report: print (when allowed), export to Excel and close, which runs closeScript (none: empties the report).</summary>
    public static string AppendUtilityButtons(bool allowPrint, string closeScript)
    {
        return AppendUtilityButtons(allowPrint, closeScript, true);
    }

    public static string AppendUtilityButtons(bool allowPrint, string closeScript, bool allowExport)
    {
        string buttons = "<div class='utilityButtons' style='text-align:center;padding:4px'>";
        if (allowPrint)
        {
            buttons += "<input type='button' class='buttonStyle' value='Print' onclick='PrintReport(this)'/> ";
        }
        if (allowExport)
        {
            buttons += "<input type='button' class='buttonStyle' value='Excel' onclick='ExportReport(this)'/> ";
        }
        return buttons + "<input type='button' class='buttonStyle' value='Close' onclick=\"" + (closeScript == "" ? "CloseReport(this)" : closeScript) + "\"/></div>";
    }

    /// <summary>A student's roll number as the reports show it.</summary>
    public static string AppendProfileLink(string rollNo)
    {
        return HttpUtility.HtmlEncode(rollNo);
    }

    /// <summary>Deletes the files in ~/folder whose names start with prefix; "" = done.</summary>
    public static string DeleteFilesInFolder(string folder, string prefix)
    {
        string path = HttpContext.Current.Server.MapPath("~/" + folder);
        if (Directory.Exists(path))
        {
            foreach (string file in Directory.GetFiles(path, prefix + "*"))
            {
                File.Delete(file);
            }
        }
        return "";
    }

    /// <summary>As above; the type ('E' for an employee's files) only tells whose the files are.</summary>
    public static string DeleteFilesInFolder(string folder, string prefix, char type)
    {
        return DeleteFilesInFolder(folder, prefix);
    }
}
