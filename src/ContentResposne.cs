/*
 * Json.NET models for content replies. ContentResposne wraps one Content item. ContentInfoResponse
 * nests a ContentDetails whose data lists the id, public_id and name of each item;
 * Plugins.GetContentInfo returns this second type.
 */
namespace LMSAdapter
{
    using System.Collections.Generic;

    public class Content
    {
        public string active { get; set; }
        public string id { get; set; }
        public string lessons_ID { get; set; }
        public string name { get; set; }
        public string options { get; set; }
        /// <summary>
        /// Typed object so that whatever JSON value arrives, including null, deserializes without a
        /// type mismatch.
        /// </summary>
        public object parent_ID { get; set; }
        public object previous_ID { get; set; }
        public string public_id { get; set; }
        public string timestamp { get; set; }
        public string type { get; set; }
    }

    public class ContentResposne
    {
        public Content data { get; set; }
        public double executionDuration { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
    }
    
    public class ContentInfo
    {
        public string id { get; set; }
        public string public_id { get; set; }
        public string name { get; set; }
    }

    public class ContentDetails
    {
        public bool success { get; set; }
        public List<ContentInfo> data { get; set; }
    }

    public class ContentInfoResponse
    {
        public double executionDuration { get; set; }
        public bool success { get; set; }
        public string version { get; set; }
        /// <summary>
        /// The item list sits two levels down, at result.data, and both levels carry their own
        /// success flag.
        /// </summary>
        public ContentDetails result { get; set; }
    }
    
}
