/*
 * Json.NET models for one user's details. UserInfoResponse wraps a UserInfo, which holds profile
 * fields, a CoursesInfo list of CourseInfo and a Skills list. Users.GetUserDetailsByUserId fills
 * these types, and Program.Main also builds a CourseInfo by hand to supply the fields of a course
 * update.
 */
namespace LMSAdapter
{
    using System.Collections.Generic;

    public class CourseInfo
    {
        public string id { get; set; }
        public string formatted_name { get; set; }
        public string score { get; set; }
        /// <summary>
        /// is_completed is a bool, while score and the timestamps stay strings for callers to
        /// parse.
        /// </summary>
        public bool is_completed { get; set; }
        public string status { get; set; }
        public string status_localized { get; set; }
        public object issued_certificate { get; set; }
        public string from_timestamp { get; set; }
        public string to_timestamp { get; set; }
    }

    public class CoursesInfo
    {
        public int count { get; set; }
        public List<CourseInfo> list { get; set; }
    }    

    public class Skills
    {
        public int count { get; set; }
        /// <summary>
        /// Skill entries are untyped objects, left as whatever Json.NET builds for each item.
        /// </summary>
        public List<object> list { get; set; }
    }

    public class UserInfo
    {
        public string avatar { get; set; }
        public string email { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
        public string active { get; set; }
        public string login { get; set; }
        public string cookie { get; set; }
        public string cookie_token { get; set; }
        public string balance { get; set; }
        public object branches_ID { get; set; }
        public CoursesInfo courses { get; set; }
        public Skills skills { get; set; }
        public string NMLSProvider { get; set; }
        public string nmls_id { get; set; }
        public string ExamID { get; set; }
    }

    public class UserInfoResponse
    {
        /// <summary>
        /// GetUserDetailsByUserId overwrites this with the id it was called with, whatever the JSON
        /// held.
        /// </summary>
        public int user_id { get; set; }
        public double executionDuration { get; set; }
        public UserInfo data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
        public Error error { get; set; }
    }
}
