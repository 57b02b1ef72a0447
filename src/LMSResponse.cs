/*
 * Data-transfer types that Json.NET fills from LMS replies. Property names mirror the JSON keys,
 * and Json.NET's default name matching ignores case. The wrapper types carry executionDuration,
 * success, version and data, where data is a list for collection endpoints and a single object for
 * one item. Courses and Curriculums read success to decide whether to return data, the wrapper, or
 * null. Many ids and flags are strings, and loosely shaped fields are object, so they accept
 * whatever JSON value arrives.
 */
using System.Collections.Generic;


namespace LMSAdapter
{
    #region USER_INFO
    public class UserCreatedDetails
    {
        public int id { get; set; }
        public string login { get; set; }
    }

    /// <summary>
    /// Shared reply for the add, remove and update calls. The Courses and Curriculums methods
    /// overwrite user_id, course_id and curriculum_id after deserialization; any field a call does
    /// not stamp keeps 0 unless the JSON set it. data holds an id and login when the reply includes
    /// them.
    /// </summary>
    public class LMSResponse
    {
        public string email { get; set; }
        public int user_id { get; set; }
        public int course_id { get; set; }
        public int curriculum_id { get; set; }
        public double executionDuration { get; set; }
        public UserCreatedDetails data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
        public Error error { get; set; }
    }

    /// <summary>
    /// Every field is a string, so callers must parse numeric-looking values such as id and active
    /// themselves.
    /// </summary>
    public class UserDetails
    {
        public string id { get; set; }
        public string user_type_id { get; set; }
        public string user_type_name { get; set; }
        public string active { get; set; }
        public string login { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
        public string email { get; set; }
        public string balance { get; set; }
        /// <summary>
        /// Typed object, so any JSON value deserializes here without conversion.
        /// </summary>
        public object branch { get; set; }
        public string NMLSProvider { get; set; }
        public string nmls_id { get; set; }
        public string ExamID { get; set; }
    }


    /// <summary>
    /// List-of-users wrapper; unlike the other wrappers, it also has a top-level branch.
    /// </summary>
    public class GetAllUserDetailsResponse
    {
        public double executionDuration { get; set; }
        public List<UserDetails> data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
        public object branch { get; set; }
    }

    #endregion

    #region CATELOG_DETAILS_BY_USER
    /// <summary>
    /// One catalog entry. price, cancellation_fee and mean_rate are object, so any JSON value fits,
    /// while track_price is an int and needs a numeric value.
    /// </summary>
    public class CatelogDetails
    {
        public string id { get; set; }
        public string name { get; set; }
        public bool can_edit { get; set; }
        public string formatted_name { get; set; }
        public object price { get; set; }
        public object cancellation_fee { get; set; }
        public int track_price { get; set; }
        public string description { get; set; }
        public string categories_ID { get; set; }
        public string category_name { get; set; }
        public string avatar { get; set; }
        public string price_string { get; set; }
        public string type { get; set; }
        public string course_type { get; set; }
        public string public_id { get; set; }
        public bool has_dependency { get; set; }
        public bool has_course { get; set; }
        public bool has_curriculum { get; set; }
        public string last_update_on { get; set; }
        public object mean_rate { get; set; }
        public string CourseID { get; set; }
        public string PackageID { get; set; }
        public string type_string { get; set; }
    }

    public class CatelogResponse
    {
        public double executionDuration { get; set; }
        public List<CatelogDetails> data { get; set; }
        public bool success { get; set; }
        public string version { get; set; } 
    }
    #endregion

    #region CATEGORY
    public class Category
    {
        public string id { get; set; }
        public string name { get; set; }
        public object branch { get; set; }
    }



    /// <summary>
    /// Shape of the reply GetCoursesCategory reads when categoryId is 0.
    /// </summary>
    public class GetCategoryListResponse
    {
        public double executionDuration { get; set; }
        public List<Category> data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
    }

    /// <summary>
    /// Shape for a nonzero categoryId; the caller wraps its single data object in a list.
    /// </summary>
    public class GetCategoryResponse
    {
        public double executionDuration { get; set; }
        public Category data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
    }
    #endregion

    #region COURSE_LIST_RESPONSE

    /// <summary>
    /// Three size-keyed strings, nested in both CourseDetails and Course.
    /// </summary>
    public class Avatar
    {
        public string small { get; set; }
        public string medium { get; set; }
        public string large { get; set; }
    }

    /// <summary>
    /// Item of the course list; active is an int here, while lesson and user records keep active as
    /// a string.
    /// </summary>
    public class CourseDetails
    {
        public int active { get; set; }
        public string avatars_ID { get; set; }
        public object branches_ID { get; set; }
        public string categories_ID { get; set; }
        public string course_code { get; set; }
        public string course_type { get; set; }
        public string description { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public object price { get; set; }
        public string public_id { get; set; }
        public string show_catalog { get; set; }
        public Avatar avatar { get; set; }
        public string access_link { get; set; }
    }

    public class CoursesListResponse
    {
        public double executionDuration { get; set; }
        public List<CourseDetails> data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
    }
    #endregion

    #region COURSE_DETAILS_RESPONSE

    public class LessonDetails
    {
        public string id { get; set; }
        public string name { get; set; }
        public string active { get; set; }
        public string created { get; set; }
        public string formatted_name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public string public_id { get; set; }
        public string access_link { get; set; }
    }

    /// <summary>
    /// A count alongside its items; AssociatedUsersList uses the same shape for a course's users.
    /// </summary>
    public class Lessons
    {
        public int count { get; set; }
        public List<LessonDetails> list { get; set; }
    }

    /// <summary>
    /// Same fields as UserStatus, except that issued_certificate is object here and string there.
    /// </summary>
    public class UsersDetails
    {
        public string id { get; set; }
        public string login { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
        public string email { get; set; }
        public string active { get; set; }
        public string user_types_ID { get; set; }
        public string score { get; set; }
        public string status { get; set; }
        public string from_timestamp { get; set; }
        public object to_timestamp { get; set; }
        public object issued_certificate { get; set; }
        public object branches_ID { get; set; }
    }

    public class AssociatedUsersList
    {
        public int count { get; set; }
        public List<UserStatus> list { get; set; }
    }

    /// <summary>
    /// Element type of a course's users list; because issued_certificate is a string, the JSON must
    /// hold a string or null there.
    /// </summary>
    public class UserStatus
    {
        public string id { get; set; }
        public string login { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
        public string email { get; set; }
        public string active { get; set; }
        public string user_types_ID { get; set; }
        public string score { get; set; }
        public string status { get; set; }
        public string from_timestamp { get; set; }
        public object to_timestamp { get; set; }
        public string issued_certificate { get; set; }
        public object branches_ID { get; set; }
    }

    /// <summary>
    /// Payload returned by GetCourseDetailsWithAssociatedUserList. lessons and users nest the
    /// counted lists defined above.
    /// </summary>
    public class Course
    {
        public string id { get; set; }
        public string name { get; set; }
        public Avatar avatar { get; set; }
        public string description { get; set; }
        public string public_id { get; set; }
        public string categories_ID { get; set; }
        public object price { get; set; }
        public string course_code { get; set; }
        public string show_catalog { get; set; }
        public object branches_ID { get; set; }
        public string access_link { get; set; }
        public Lessons lessons { get; set; }
        public string CourseID { get; set; }
        public string OfferingID { get; set; }
        public string PackageID { get; set; }
        public AssociatedUsersList users { get; set; }
    }

    /// <summary>
    /// Wrapper deserialized by GetCourseDetailsWithAssociatedUserList; its data is returned only
    /// when success is true.
    /// </summary>
    public class GetCourseDetailsResponse
    {
        public double executionDuration { get; set; }
        public Course data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
    }
    #endregion

    #region COURSE_USER_STATUS
    /// <summary>
    /// One user's progress on one course; every field, including score and both timestamps, is a
    /// string.
    /// </summary>
    public class CourseUserStatus
    {
        public string from_timestamp { get; set; }
        public string to_timestamp { get; set; }
        public string score { get; set; }
        public string status { get; set; }
        public string sessions_ID { get; set; }
    }

    #endregion
}
