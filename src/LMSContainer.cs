/*
 * Maps a JSON object whose integer "user" key fills User.
 */
using System.Web;
using Newtonsoft.Json;

namespace LMSAdapter
{
    public class LMSContainer
    {
        [JsonProperty("user")]
        public int User { get; set; }
    }
}
