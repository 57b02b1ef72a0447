namespace LMSAdapter
{
    /// <summary>
    /// Response envelope for a learner's status in one course; GetCourseUserStatus fills user_id and
    /// course_id from its arguments.
    /// </summary>
    public class CourseUserStatusResponse
    {
        public int user_id { get; set; }
        public int course_id { get; set; }
        public double executionDuration { get; set; }
        public CourseUserStatus data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
        public Error error { get; set; }
    }
}
