/*
 * Wraps the course endpoints of the LMS REST API. Each method builds its URL from Constants, sends
 * it through a new LMSCommunicator, and deserializes the string reply with Json.NET. AddUser,
 * RemoveUser and GetCourseUserStatus stamp the ids they were given onto the reply and return it
 * even when success is false. The other calls return data or the wrapper only on success. An empty
 * reply gives null, and so does an exception in every method except GetCoursesCategory, which has
 * no try/catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Newtonsoft.Json;
namespace LMSAdapter
{
    public class Courses
    {
        /// <summary>
        /// Shared by all instances and reassigned to the same class logger by every constructor.
        /// </summary>
        private static ILog LOG;

        public Courses()
        {
            LOG = log4net.LogManager.GetLogger(typeof(Courses));
        }

        /// <summary>
        /// This method adds course to particular user account
        /// </summary>
        /// <param name="courseId">int type courseId</param>
        /// <param name="userId">int type UserId</param>
        /// <param name="force">bool type, default value is true</param>
        public LMSResponse AddUser(int courseId, int userId, bool force = true)
        {
            try
            {
                // Only {{CourseId}} is in this path; the user id travels in the form body.
                string url = Constants.BASE_URL + Constants.ADD_COURSE_TO_USER_ACC_URL;
                url = url.Replace("{{CourseId}}", courseId.ToString());
                List<KeyValuePair<string, string>> keyValuePair = new List<KeyValuePair<string, string>>();
                KeyValuePair<string, string> userKeypair = new KeyValuePair<string, string>("UserId", userId.ToString());
                // bool.ToString yields "True" or "False", so with userId 42 and the default force
                // the body becomes UserId=42&Force=True&.
                KeyValuePair<string, string> forceKeypair = new KeyValuePair<string, string>("Force", force.ToString());
                keyValuePair.Add(userKeypair);
                keyValuePair.Add(forceKeypair);
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                // The request is a form-encoded PUT. An empty string comes back when the call
                // failed with no response body, and that skips straight to the null return.
                string response = _lmsCommunicator.SendHTTPPUTRequest(url, "PUT", keyValuePair, "application/x-www-form-urlencoded");
                if (!String.IsNullOrEmpty(response))
                {
                    LMSResponse lmsResponse = JsonConvert.DeserializeObject<LMSResponse>(response);
                    // Set from the arguments after deserialization, overwriting anything the JSON
                    // carried under those names.
                    lmsResponse.course_id = courseId;
                    lmsResponse.user_id = userId;
                    if (lmsResponse.success)
                    {
                        LOG.Info("ADD COURSE TO USER = " + userId.ToString() + " COURSE ID = " + courseId.ToString());
                    }
                    else
                    {
                        LOG.Error("ERROR IN ADDING COURSE TO ACC USER = " + userId.ToString() + " COURSEID = "+courseId.ToString());
                    }
                    // Returned whether or not success is true, so callers must check success. Null
                    // means there was no body or an exception was caught.
                    return lmsResponse;
                }
            }
            catch (Exception ex)
            {
                // Catches non-JSON bodies and a JSON null reply; the latter leaves lmsResponse
                // null, so the next assignment throws. Both cases end in the null return.
                LOG.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// This method removes course from  particular user account
        /// </summary>
        /// <param name="courseId">int type courseId</param>
        /// <param name="userId">int type UserId</param>
        public LMSResponse RemoveUser(int courseId, int userId)
        {
            try
            {
                string url = Constants.BASE_URL + Constants.REMOVE_COURSE_FROM_USER_ACC_URL;
                url = url.Replace("{{CourseId}}", courseId.ToString());
                List<KeyValuePair<string, string>> keyValuePair = new List<KeyValuePair<string, string>>();
                KeyValuePair<string, string> userKeypair = new KeyValuePair<string, string>("UserId", userId.ToString());
                // Force is always the literal "true" here, whereas AddUser lets the caller choose
                // and gets "True" or "False" from bool formatting.
                KeyValuePair<string, string> forceKeypair = new KeyValuePair<string, string>("Force", "true");
                keyValuePair.Add(userKeypair);
                keyValuePair.Add(forceKeypair);
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                string response = _lmsCommunicator.SendHTTPPUTRequest(url, "PUT", keyValuePair, "application/x-www-form-urlencoded");
                if (!String.IsNullOrEmpty(response))
                {
                    LMSResponse lmsResponse = JsonConvert.DeserializeObject<LMSResponse>(response);
                    lmsResponse.course_id = courseId;
                    lmsResponse.user_id = userId;
                    if (lmsResponse.success)
                    {
                        LOG.Info("REMOVE COURSE FROM USER = " + userId.ToString() + " COURSE ID = " + courseId.ToString());
                    }
                    else
                    {
                        LOG.Error("ERROR IN REMOVING COURSE FROM ACC USER = " + userId.ToString() + " COURSEID = " + courseId.ToString());
                    }
                    // As in AddUser, a failed removal still returns the response, with success
                    // false and the ids stamped.
                    return lmsResponse;
                }
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// The list of courses' categories, included in the Catalog, currently avaliable for the Account.
        /// </summary>
        /// <param name="categoryId">int type categoryId</param>
        public List<Category> GetCoursesCategory(int categoryId)
        {
            string url = string.Empty;
            // Zero selects the all-categories endpoint; any other value, such as 5, requests
            // Category/5 alone.
            if (categoryId == 0)
            {
                url = Constants.BASE_URL + Constants.GET_COURSES_CATEGORY_URL;
            }
            else
            {
                url = Constants.BASE_URL + Constants.GET_PERTICULAR_COURSE_CATEGORY_URL;
                url = url.Replace("{{CategoryId}}", categoryId.ToString());
            }

            LMSCommunicator _lmsCommunicator = new LMSCommunicator();
            // SendHTTPRequest traps its own errors, but this method has no try/catch. A
            // deserialization failure on a non-JSON body therefore reaches the caller instead of
            // yielding null.
            string response = _lmsCommunicator.SendHTTPRequest(url, "GET", string.Empty, string.Empty);
            if (!String.IsNullOrEmpty(response))
            {
                // The two endpoints return different shapes: a list under data for all categories,
                // and a single object for one category.
                if (categoryId == 0)
                {
                    GetCategoryListResponse apiResponse = JsonConvert.DeserializeObject<GetCategoryListResponse>(response);
                    if (apiResponse.success)
                    {
                        return apiResponse.data;
                    }
                    else
                    {
                        LOG.Error("Something went wrong while creating user at LMS ...!!!");
                    }
                }
                else
                {
                    GetCategoryResponse apiResponse = JsonConvert.DeserializeObject<GetCategoryResponse>(response);
                    if (apiResponse.success)
                    {
                        // Wrapped in a one-element list so that both branches share the return
                        // type.
                        List<Category> apiResponses = new List<Category>();
                        apiResponses.Add(apiResponse.data);
                        return apiResponses;
                    }
                    else
                    {
                        LOG.Error("Something went wrong while creating user at LMS ...!!!");
                    }
                }

            }
            // Reached on an empty body, or when success is false in either branch.
            return null;
        }

        /// <summary>
        ///  This method gets Lists of All Courses available in the externally Authorized Account associated with LMS API Key.
        /// </summary>
        public List<CourseDetails> GetCoursesList()
        {
            try
            {
                string url = Constants.BASE_URL + Constants.GET_COURSES_LIST_URL;
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                // A GET with empty postData and content type; SendHTTPRequest writes a body only
                // when postData is non-empty.
                string response = _lmsCommunicator.SendHTTPRequest(url, "GET", string.Empty, string.Empty);
                if (!String.IsNullOrEmpty(response))
                {
                    CoursesListResponse apiResponse = JsonConvert.DeserializeObject<CoursesListResponse>(response);
                    // Only a successful reply yields data. A failure is logged and falls through
                    // to null, unlike AddUser, which returns the failed response.
                    if (apiResponse.success)
                        return apiResponse.data;
                    else
                        LOG.Error("ERROR WHILE FETCHING CATELOG LIST");
                }
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// This Method gets Detailed Information of Course which includes Lessons and Users assosiated with it.
        /// </summary>
        /// <param name="courseId">int type CourseId</param>
        public Course GetCourseDetailsWithAssociatedUserList(int courseId)
        {
            try
            {
                // Fetches one course, including its nested Lessons and its users as an
                // AssociatedUsersList, as typed in LMSResponse.cs.
                string url = Constants.BASE_URL + Constants.GET_COURSES_DETAILS_URL;
                url = url.Replace("{{CourseId}}", courseId.ToString());
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                string response = _lmsCommunicator.SendHTTPRequest(url, "GET", string.Empty, string.Empty);
                if (!String.IsNullOrEmpty(response))
                {
                    GetCourseDetailsResponse apiResponse = JsonConvert.DeserializeObject<GetCourseDetailsResponse>(response);
                    if (apiResponse.success)
                    {
                        return apiResponse.data;
                    }
                    else
                    {
                        LOG.Error("ERROR WHILE FETCHING CATELOG LIST");
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// This method gets User Status for a specific Course.
        /// </summary>
        /// <param name="courseId">int type CourseId</param>
        /// <param name="userId">int type UserId</param>
        public CourseUserStatusResponse GetCourseUserStatus(int courseId, int userId)
        {
            try
            {
                string url = Constants.BASE_URL + Constants.GET_COURSE_USER_STATUS_URL;
                url = url.Replace("{{CourseId}}", courseId.ToString());
                // Each placeholder appears once, so the order of the two replacements does not
                // matter.
                url = url.Replace("{{UserId}}", userId.ToString());
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                string response = _lmsCommunicator.SendHTTPRequest(url, "GET", string.Empty, string.Empty);
                if (!String.IsNullOrEmpty(response))
                {
                    CourseUserStatusResponse apiResponse = JsonConvert.DeserializeObject<CourseUserStatusResponse>(response);
                    // The ids are stamped before the success check, so both successful and failed
                    // replies carry them.
                    apiResponse.user_id = userId;
                    apiResponse.course_id = courseId;
                    if (apiResponse.success)
                    {
                        // Reformats the status for display; for example, "not_attempted" becomes
                        // "Not Attempted". A null data or status throws here, and the exception is
                        // caught and logged, so null is returned.
                        apiResponse.data.status = apiResponse.data.status.Replace('_', ' ');
                        apiResponse.data.status = Utils.UppercaseWords(apiResponse.data.status);
                    }
                    else
                    {
                        LOG.Error("ERROR WHILE FETCHING GET COURSE USER STATUS");
                    }
                    // Returned even when success is false, with status left unformatted, so
                    // callers must check success before reading data.
                    return apiResponse;
                }
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// This method gets content details
        /// </summary>
        /// <param name="contentID">int type contentID</param>
        public ContentResposne GetContentDetails(int contentID)
        {
            try
            {
                string url = Constants.BASE_URL + Constants.GET_CONTENT_DETAILS_URL;
                url = url.Replace("{{ContentId}}", contentID.ToString());
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                string response = _lmsCommunicator.SendHTTPRequest(url, "GET", string.Empty, string.Empty);
                if (!String.IsNullOrEmpty(response))
                {
                    ContentResposne apiResponse = JsonConvert.DeserializeObject<ContentResposne>(response);
                    // The whole wrapper is returned rather than its data, and only on success;
                    // otherwise the method returns null.
                    if (apiResponse.success)
                    {
                        return apiResponse;
                    }
                    else
                    {
                        LOG.Error("ERROR WHILE FETCHING CATELOG LIST");
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Reads one user's test attempts on one course from
        /// CourseUserTestAttempts/{course},{user}. It returns the whole wrapper on success, and
        /// null on failure, on an empty body or on an exception.
        /// </summary>
        public TestAttemptsInfoResponse GetCourseUserTestAttempts(int courseId, int userId)
        {
            try
            {
                string url = Constants.BASE_URL + Constants.GET_COURSE_USER_TEST_ATTEMPTS_URL;
                url = url.Replace("{{CourseId}}", courseId.ToString());
                url = url.Replace("{{UserId}}", userId.ToString());
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                string response = _lmsCommunicator.SendHTTPRequest(url, "GET", string.Empty, string.Empty);
                if (!String.IsNullOrEmpty(response))
                {
                    TestAttemptsInfoResponse apiResponse = JsonConvert.DeserializeObject<TestAttemptsInfoResponse>(response);
                    if (apiResponse.success)
                    {
                        return apiResponse;
                    }
                    else
                    {
                        LOG.Error("ERROR WHILE FETCHING TEST ATTEMPTS COURSE LIST");
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Sends the caller's key/value pairs, URL-encoded as given, to the same
        /// CourseUserStatus/{course},{user} path that GetCourseUserStatus reads. A null list makes
        /// SendHTTPPUTRequest return an empty string, and this method then returns null.
        /// </summary>
        public LMSResponse UpdateUserCourseDetails(int courseId, int userId, List<KeyValuePair<string, string>> keyValueList)
        {
            try
            {
                string url = Constants.BASE_URL + Constants.GET_COURSE_USER_STATUS_URL;
                url = url.Replace("{{CourseId}}", courseId.ToString());
                url = url.Replace("{{UserId}}", userId.ToString());
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                // The verb is POST even though SendHTTPPUTRequest is named for PUT; that method
                // uses whatever verb it is given.
                string response = _lmsCommunicator.SendHTTPPUTRequest(url, "POST", keyValueList, "application/x-www-form-urlencoded");
                if (!String.IsNullOrEmpty(response))
                {
                    LMSResponse lmsResponse = JsonConvert.DeserializeObject<LMSResponse>(response);
                    // Unlike AddUser, this method stamps no ids, and a reply with success false
                    // yields null rather than the response.
                    if (lmsResponse.success)
                    {
                        LOG.Info("UPDATED COURSE TO USER = " + userId.ToString() + " COURSE ID = " + courseId.ToString());
                        return lmsResponse;
                    }
                    else
                    {
                        LOG.Error("ERROR IN UPDATING COURSE TO ACC USER = " + userId.ToString() + " COURSEID = " + courseId.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return null;
        }
    }


}
