/*
 * Category lists for a user's connection type, education, ethnicity, gender, marital status and
 * sexual orientation. Every member has an explicit number, so reordering members leaves their
 * values unchanged.
 */
namespace FyberPlugin {
    public enum UserConnection
    {
        wifi = 0,
        three_g = 1,
    }

    /// <summary>
    /// Here other is zero, the default, whereas in ethnicity and gender it is the last value.
    /// </summary>
    public enum UserEducation
    {
        other = 0,
        none = 1,
        high_school = 2,
        in_college = 3,
        some_college = 4,
        associates = 5,
        bachelors = 6,
        masters = 7,
        doctorate = 8,
    }

    public enum UserEthnicity
    {
        asian = 0,
        black = 1,
        hispanic = 2,
        indian = 3,
        middle_eastern = 4,
        native_american = 5,
        pacific_islander = 6,
        white = 7,
        other = 8,
    }

    public enum UserGender
    {
        male = 0,
        female = 1,
        other = 2,
    }

    public enum UserMaritalStatus
    {
        single = 0,
        relationship = 1,
        married = 2,
        divorced = 3,
        engaged = 4,
    }

    public enum UserSexualOrientation
    {
        straight = 0,
        bisexual = 1,
        gay = 2,
        unknown = 3,
    }
}
