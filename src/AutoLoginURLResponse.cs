namespace LMSAdapter
{
    /// <summary>
    /// Shared response shape for auto-login, logout and user update; data holds the login path,
    /// which GetAutoLoginURL makes absolute.
    /// </summary>
    public class AutoLoginURLResponse
    {
        public string email { get; set; }
        public int user_id { get; set; }
        public int course_id { get; set; }
        /// <summary>
        /// curriculum_id is set by none of the calls that return this type.
        /// </summary>
        public int curriculum_id { get; set; }
        public string login_name { get; set; }
        public double executionDuration { get; set; }
        public string data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
        public Error error { get; set; }
    }
}
