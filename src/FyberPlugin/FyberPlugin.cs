/*
 * Declares six enums listing the values a user profile field can take: connection type, education,
 * ethnicity, gender, marital status and sexual orientation.
 */
using UnityEngine;

namespace FyberPlugin
{
    /// <summary>
    /// Members get implicit values counting up from zero in declaration order, so inserting or
    /// reordering members changes the number of every later member.
    /// </summary>
    public enum UserConnection
    {
        wifi,
        three_g
    }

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
    }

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
    }

    public enum UserGender
    {
        male,
        female,
        other
    }

    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged
    }

    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    }
}
