/*
 * Central table of LMS REST endpoints: a base address read once from the LMSBaseURL app setting,
 * with a built-in default when that setting is absent, plus relative API paths that callers append
 * to it. The paths carry {{Name}} placeholders, which callers fill with string.Replace before
 * passing the finished string to an LMSCommunicator method.
 */
using System.Configuration;
using System.Web;
namespace LMSAdapter
{
    public class Constants
    {
        public const double PROJECT_VERSION = 1.2;
        /// <summary>
        /// Read once when the class is first used, so changing the setting later has no effect
        /// until the app domain reloads. The paths below have no leading slash, so this value must
        /// end with '/'. For example, base + ADD_COURSE_TO_USER_ACC_URL with courseId 7 becomes
        /// base + API/v1.0/Course/7/AddUser.
        /// </summary>
        public static readonly string BASE_URL = ConfigurationManager.AppSettings["LMSBaseURL"] ?? "https://courses.lms.example/";
        public const string ADD_USER_URL = "API/v1.0/User";
        public const string GET_ALL_USER_URL = "API/v1.0/Users";
        public const string ADD_COURSE_TO_USER_ACC_URL = "API/v1.0/Course/{{CourseId}}/AddUser";
        public const string REMOVE_COURSE_FROM_USER_ACC_URL = "API/v1.0/Course/{{CourseId}}/RemoveUser";
        public const string GET_CATELOG_OF_USER_URL = "API/v1.0/User/{{UserId}}/Catalog";
        public const string GET_COURSES_CATEGORY_URL = "API/v1.0/Categories";
        public const string GET_PERTICULAR_COURSE_CATEGORY_URL = "API/v1.0/Category/{{CategoryId}}";
        public const string GET_COURSES_LIST_URL = "API/v1.0/Courses";
        public const string GET_COURSES_DETAILS_URL = "API/v1.0/Course/{{CourseId}}";
        /// <summary>
        /// Both ids share one path segment, separated by a comma: courseId 7 and userId 42 give
        /// CourseUserStatus/7,42. UpdateUserCourseDetails posts to this same path.
        /// </summary>
        public const string GET_COURSE_USER_STATUS_URL = "API/v1.0/CourseUserStatus/{{CourseId}},{{UserId}}";
        public const string GET_USER_DETAILS_URL = "API/v1.0/User/{{UserId}}";
        public const string ACTIVATE_USER_URL = "API/v1.0/User/{{UserId}}/Activate";
        public const string DEACTIVATE_USER_URL = "API/v1.0/User/{{UserId}}/Deactivate";
        public const string GET_AUTO_LOGIN_URL = "API/v1.0/Autologin/{{LoginName}}";
        public const string LOGOUT_USER = "API/v1.0/Logout/{{LoginName}}";
        public const string GET_USER_DETAILS_BY_EMAIL = "API/v1.0/Users/{{EmailId}}";
        public const string GET_USER_ACCOUNT_INFO = "API/v1.0/Account/Status";
        public const string UPDATE_USER_INFO = "API/v1.0/User/{{UserId}}";
        public const string GET_CONTENT_DETAILS_URL = "API/v1.0/Content/{{ContentId}}";
        public const string GET_CONTENT_INFO_URL = "API/v1.0/Plugin/ContentInfo";
        public const string ADD_CURRICULUM_TO_USER_ACC_URL = "API/v1.0/Curriculum/{{CurriculumId}}/AddUser";
        public const string REMOVE_CURRICULUM_FROM_USER_ACC_URL = "API/v1.0/Curriculum/{{CurriculumId}}/RemoveUser";
        public const string GET_CURRICULUM_LIST_URL = "API/v1.0/curriculums";
        public const string GET_COURSE_USER_TEST_ATTEMPTS_URL = "API/v1.0/CourseUserTestAttempts/{{CourseId}},{{UserId}}";
    }
}
