/*
 * Keys under which a user's profile values are stored in the user's ExtraProperties. Each key
 * equals its constant's name and matches a property of the app UserCardsDto. Values already stored
 * under an old key are not found once that key changes.
 */
namespace QuaviNia.XTime.Site.Domain.Shared.Constants;

/// <summary>
/// 用户资料在 ExtraProperties 中的键
/// </summary>
public static class UserDataConstants
{
    public const string Grade = "Grade";
    public const string Major = "Major";
    public const string HighSchool = "HighSchool";
    public const string Hobbies = "Hobbies";
    public const string State = "State";
    public const string City = "City";
    public const string StudentCardId = "StudentCardId";
    public const string ExamCode = "ExamCode";
    public const string StudentId = "StudentId";
    public const string JobNumber = "JobNumber";
    public const string Company = "Company";
}
