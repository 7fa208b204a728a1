/*
 * Supplies profile values without any storage: each requested property is built from the
 * defaultValue declared for it, writes are discarded, and every profile query or delete reports
 * that nothing was found. GetPropertyValues is the only member that produces data. CourseSem is a
 * serializable holder for a course, branch, semester and section id, used as the type of one such
 * property.
 */
using System;
using System.Configuration;
using System.Web.Profile;

/// <summary>
/// The provider of the web.config &lt;profile&gt; that timetable.aspx and timetable_lab.aspx read: every value is the
/// defaultValue that web.config gives (the semester dates are set there); nothing is stored.
/// </summary>
public class CAPProfileProvider : ProfileProvider
{
    public override string ApplicationName { get; set; }

    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
    {
        SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
        // Each property in the requested collection gets exactly one value, in the collection's
        // order.
        foreach (SettingsProperty property in collection)
        {
            SettingsPropertyValue value = new SettingsPropertyValue(property);
            string text = property.DefaultValue as string;
            // A non-empty default is converted with the invariant culture, so a default of "2" on
            // an int property becomes 2 whatever the server culture. A string property without a
            // default becomes "". Any other type without a default is created with its
            // parameterless constructor, so an int reads 0 and a CourseSem has all four ids 0.
            if (!string.IsNullOrEmpty(text) || property.PropertyType == typeof(string))
                value.PropertyValue = Convert.ChangeType(text ?? "", property.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
            else
                value.PropertyValue = Activator.CreateInstance(property.PropertyType);
            values.Add(value);
        }
        return values;
    }

    /// <summary>
    /// Saving does nothing, so values assigned to a profile are not kept, and the next read returns
    /// the defaults again.
    /// </summary>
    public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection) { }
    /// <summary>
    /// Deletes report zero profiles removed, because there is never anything stored to remove.
    /// </summary>
    public override int DeleteProfiles(ProfileInfoCollection profiles) { return 0; }
    public override int DeleteProfiles(string[] usernames) { return 0; }
    public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { return 0; }
    public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { return 0; }

    /// <summary>
    /// Every profile query reports zero records and returns an empty collection, which matches a
    /// provider that stores nothing.
    /// </summary>
    public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords)
    {
        totalRecords = 0;
        return new ProfileInfoCollection();
    }

    public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
    {
        totalRecords = 0;
        return new ProfileInfoCollection();
    }

    public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
    {
        totalRecords = 0;
        return new ProfileInfoCollection();
    }

    public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
    {
        totalRecords = 0;
        return new ProfileInfoCollection();
    }
}

/// <summary>The class last chosen (Profile.UserPreferences.CourseSem).</summary>
[Serializable]
public class CourseSem
{
    public int Semester { get; set; }
    public int CourseId { get; set; }
    public int Branch { get; set; }
    public int Section { get; set; }
}
