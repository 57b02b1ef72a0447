/*
 * Fetches content information for a course and lesson from the LMS. It returns the parsed reply,
 * or null when the reply is empty, reports failure or any exception occurs. The logger is a static
 * field that the constructor sets, as in Users.
 */
namespace LMSAdapter
{
    using log4net;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class Plugins
    {

        #region CONSTANTS

        private static ILog LOG;

        #endregion

        #region constructor

        //DEFAULT CONSTRUCTOR
        public Plugins()
        {
            Plugins.LOG = LogManager.GetLogger(typeof(Plugins));
        }

        #endregion

        /// <summary>
        /// Get Content Info
        /// </summary>
        /// <param name="courseId"></param>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        public ContentInfoResponse GetContentInfo(int courseId, int lessonId)
        {
            try
            {
                string url = Constants.BASE_URL + Constants.GET_CONTENT_INFO_URL;

                KeyValuePair<string, string> kp_courseId = new KeyValuePair<string, string>("course_id", courseId.ToString());
                KeyValuePair<string, string> kp_lessonId = new KeyValuePair<string, string>("lesson_id", lessonId.ToString());

                List<KeyValuePair<string, string>> list_kp = new List<KeyValuePair<string, string>>();

                // Non-positive ids are left out of the form, so 0 sends a request without that
                // field; with both ids at 0 the form is empty.
                if (courseId > 0)
                {
                    list_kp.Add(kp_courseId);
                }
                if (lessonId > 0)
                {
                    list_kp.Add(kp_lessonId);
                }

                // Sent as a form-encoded POST through the same helper that Users uses for PUT
                // requests; the HTTP method is passed in as an argument.
                string responseString = new LMSCommunicator().SendHTTPPUTRequest(url, "POST", list_kp, "application/x-www-form-urlencoded");

                if (!string.IsNullOrEmpty(responseString))
                {
                    //Deserialize response to object . . .
                    ContentInfoResponse res_json = JsonConvert.DeserializeObject<ContentInfoResponse>(responseString);

                    // Only success decides the outcome; on false the course and lesson ids are
                    // logged and null is returned.
                    if (res_json.success)
                    {
                        return res_json;
                    }
                    else
                    {
                        Plugins.LOG.Error("ERROR WHILE GETTING CONTENT INFO BY COURSE AND LESSON = " + courseId.ToString() + " " + lessonId.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Plugins.LOG.Error(ex);

            }
            return null;
        }




    }
}
