/*
 * Models a reply that lists test attempts. The data list holds one TestAttemptsInfo per attempt,
 * with every timing, score and status field kept as a string.
 */
namespace LMSAdapter
{
    using System.Collections.Generic;

    public class TestAttemptsInfo
    {
        public string test_name { get; set; }
        public string score { get; set; }
        public string status { get; set; }
        public string time_start { get; set; }
        public string time_end { get; set; }
        public string time_spent { get; set; }
        /// <summary>
        /// correction_pending is text, not a bool, so callers compare its string value.
        /// </summary>
        public string correction_pending { get; set; }
    }

    public class TestAttemptsInfoResponse
    {
        public double executionDuration { get; set; }
        public List<TestAttemptsInfo> data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
    }
}
