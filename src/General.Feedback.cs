/*
 * Renders the student-feedback DataSet as two HTML reports. Both take the same layout: table 0
 * holds the subjects (subjectid, subjectname, faculty), table 1 the questions, table 2 one rating
 * per subject and question, and table 3 the posted and strength counts. The detailed report is a
 * grid of questions by subjects closed by an average row. The group report has one row per subject
 * with its average and a percentage. Both use SubjectAverage and FeedbackCount, so the averages
 * come from the raw ratings and not from the cells shown.
 */
using System;
using System.Data;
using System.Text;
using System.Web;

/// <summary>The student-feedback reports (rptfeedback) built from CAPAdminDAL.GetClassFeedback.</summary>
public partial class General
{
    /// <summary>A row per question, a column per subject: the average rating (out of 5), then each subject's average.</summary>
    public string GenerateDetailedFeedbackReport(DataSet ds, string head)
    {
        DataTable subjects = ds.Tables[0], questions = ds.Tables[1], ratings = ds.Tables[2];
        StringBuilder sb = new StringBuilder();
        sb.Append(ReportHead("STUDENTS FEEDBACK REPORT (DETAILED)"));
        // head is inserted without encoding, so callers pass ready HTML.
        sb.Append(head);
        sb.Append(FeedbackCount(ds.Tables[3]));
        sb.Append("<table cellspacing='0' cellpadding='2'><tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td><td class='cellBorder' align='left'>Question</td>");
        foreach (DataRow s in subjects.Rows)
        {
            sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(s["subjectname"].ToString()) + "<br/>" + HttpUtility.HtmlEncode(s["faculty"].ToString()) + "</td>");
        }
        sb.Append("</tr>");
        int count = 1;
        foreach (DataRow q in questions.Rows)
        {
            sb.Append("<tr><td class='cellBorder'>" + count++ + "</td><td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(q["question"].ToString()) + "</td>");
            foreach (DataRow s in subjects.Rows)
            {
                // Only the first rating for a subject and question pair is shown; a pair with no
                // rating shows "-".
                DataRow[] r = ratings.Select("subjectid=" + s["subjectid"] + " and questionid=" + q["questionid"]);
                sb.Append("<td class='cellBorder'>" + (r.Length > 0 ? r[0]["rating"].ToString() : "-") + "</td>");
            }
            sb.Append("</tr>");
        }
        sb.Append("<tr class='reportHeading2'><td class='cellBorder'></td><td class='cellBorder' align='left'>Average</td>");
        foreach (DataRow s in subjects.Rows)
        {
            // The average is taken over every rating row of the subject in table 2, whatever
            // questions those rows belong to.
            sb.Append("<td class='cellBorder'>" + SubjectAverage(ratings, s["subjectid"]) + "</td>");
        }
        sb.Append("</tr></table>");
        return sb.ToString();
    }

    /// <summary>A row per subject: its faculty and its average rating over all questions, out of 5 and in per cent.</summary>
    public string GenerateGroupFeedbackReport(DataSet ds, string head)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(ReportHead("STUDENTS FEEDBACK REPORT (AVERAGE)"));
        sb.Append(head);
        sb.Append(FeedbackCount(ds.Tables[3]));
        sb.Append("<table width='100%' cellspacing='0' cellpadding='2'><tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td>");
        sb.Append("<td class='cellBorder' align='left'>Subject</td><td class='cellBorder' align='left'>Faculty</td><td class='cellBorder'>Average (out of 5)</td><td class='cellBorder'>Percentage</td></tr>");
        int count = 1;
        foreach (DataRow s in ds.Tables[0].Rows)
        {
            string average = SubjectAverage(ds.Tables[2], s["subjectid"]);
            sb.Append("<tr><td class='cellBorder'>" + count++ + "</td><td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(s["subjectname"].ToString()) + "</td>");
            sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(s["faculty"].ToString()) + "</td><td class='cellBorder'>" + average + "</td>");
            // The percentage scales the rounded average out of 5 to 100: "3.75" × 20 gives 75.00;
            // a "-" average stays "-".
            sb.Append("<td class='cellBorder'>" + (average == "-" ? "-" : Math.Round(Convert.ToDecimal(average) * 20, 2).ToString()) + "</td></tr>");
        }
        sb.Append("</table>");
        return sb.ToString();
    }

    static string SubjectAverage(DataTable ratings, object subjectId)
    {
        // Compute over the rows that the filter selects gives DBNull when the subject has no
        // ratings.
        object average = ratings.Compute("avg(rating)", "subjectid=" + subjectId);
        // Math.Round to 2 places uses banker's rounding by default, so 3.125 becomes 3.12.
        return average == DBNull.Value ? "-" : Math.Round(Convert.ToDecimal(average), 2).ToString();
    }

    static string FeedbackCount(DataTable counts)
    {
        // Table 3 must have at least one row; only its first row is read.
        return "<div style='padding:3px'>Feedback given by " + counts.Rows[0]["posted"] + " of " + counts.Rows[0]["strength"] + " students</div>";
    }
}
