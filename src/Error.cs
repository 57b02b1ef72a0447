/*
 * Error block carried by response envelopes such as UserInfoResponse: numeric code, message and
 * reason.
 */
namespace LMSAdapter
{
    public class Error
    {
        public int code { get; set; }
        public string message { get; set; }
        public string reason { get; set; }
    }
}
