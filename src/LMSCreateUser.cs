/*
 * A bag of string properties describing a new user account; with Json.NET defaults, each property
 * name maps unchanged to a JSON key.
 */
using System.Web;

namespace LMSAdapter
{
    public class LMSCreateUser
    {
        public string login { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string nmls_id { get; set; }        
    }
}
