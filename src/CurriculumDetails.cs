/*
 * Json.NET models for a curriculum list. CurriculumListResponse holds a list of CurriculumDetails,
 * and each one has a nested CurriculumCategory and a Description given as both HTML and plain
 * text. Flags such as active, show_catalog and show_main are strings, not bools, so callers
 * compare their text.
 */
namespace LMSAdapter
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Curriculum Category Info
    /// </summary>
    public class CurriculumCategory
    {
        /// <summary>
        /// Curriculum Category Id
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// Curriculum Category Name
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// Description of Curriculum
    /// </summary>
    public class Description
    {
        public string html { get; set; }
        public string plain_text { get; set; }
    }

    public class CurriculumDetails
    {
        public string active { get; set; }
        public string assign_new_users { get; set; }
        public object avatar { get; set; }
        /// <summary>
        /// branch is a list of untyped items and branches_ID a single untyped value, so either JSON
        /// shape deserializes.
        /// </summary>
        public IList<object> branch { get; set; }
        public object branches_ID { get; set; }
        public CurriculumCategory category { get; set; }
        public object certificate { get; set; }
        public string created { get; set; }
        public Description description { get; set; }
        public string exclude_progress { get; set; }
        public string formatted_name { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string participation { get; set; }
        /// <summary>
        /// price and reset_interval are typed object, so a number, a string or null all
        /// deserialize.
        /// </summary>
        public object price { get; set; }
        public string program { get; set; }
        public string public_id { get; set; }
        public object reset_interval { get; set; }
        public string show_catalog { get; set; }
        public string show_main { get; set; }
    }

    public class CurriculumListResponse
    {
        public double executionDuration { get; set; }
        /// <summary>
        /// data is declared as an IList, so Json.NET creates a List for it.
        /// </summary>
        public IList<CurriculumDetails> data { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
    }
}
