/*
 * Json.NET models for a user lookup by email and for an account check. UserInformationDetails,
 * returned by Users.GetUserListByEmailID, holds a list of UserInformation, and each of those has a
 * CoursesList of CourseInformation. AccountInfo is the flat reply that Users.GetAccountInfo
 * returns.
 */
namespace LMSAdapter
{
    using System.Collections.Generic;

    public class CourseInformation
    {
        public string id { get; set; }
        public string formatted_name { get; set; }
        public string score { get; set; }
        public string status { get; set; }
        /// <summary>
        /// issued_certificate and to_timestamp are typed object, so null or any JSON shape can
        /// arrive.
        /// </summary>
        public object issued_certificate { get; set; }
        public string from_timestamp { get; set; }
        public object to_timestamp { get; set; }
    }

    public class CoursesList
    {
        /// <summary>
        /// count is read from the reply as sent and is not derived from list.
        /// </summary>
        public int count { get; set; }
        public List<CourseInformation> list { get; set; }
    }

    public class UserInformation
    {
        public string id { get; set; }
        public string login { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
        public string email { get; set; }
        public string balance { get; set; }
        public object branch { get; set; }
        public CoursesList courses { get; set; }
    }

    public class UserInformationDetails
    {
        public double executionDuration { get; set; }
        public List<UserInformation> data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
    }

    public class AccountInfo
    {
        public bool success { get; set; }
        public string version { get; set; }
        /// <summary>
        /// found and userId are read from the reply; success alone decides whether GetAccountInfo
        /// returns this object.
        /// </summary>
        public bool found { get; set; }
        public int userId { get; set; }
        public double executionDuration { get; set; }
    }


}
