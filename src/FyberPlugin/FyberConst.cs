/*
 * User profile categories. No member has an explicit value, so the numbers follow declaration
 * order, and inserting a member shifts the later values.
 */
namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other
    };

    /// <summary>
    /// Here other comes first, so default(UserEducation) is other, while the default gender is
    /// male.
    /// </summary>
    public enum UserEducation
    {
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    };
    

    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    };

    public enum UserEthnicity
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    };

    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged
    };

    public enum UserConnection
    {
        wifi,
        three_g
    };
}
