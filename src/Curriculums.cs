/*
 * Curriculum counterpart of the course operations. It attaches a curriculum to a user, detaches
 * it, and lists all curriculums, each call going through a new LMSCommunicator against a path from
 * Constants. Bodies are form-encoded and sent with PUT, and replies are deserialized with
 * Json.NET. The add and remove methods stamp the ids onto the response and return it even when
 * success is false. The list method returns data only on success. Empty replies and caught
 * exceptions give null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Newtonsoft.Json;
namespace LMSAdapter
{
    /// <summary>
    /// AddUser(int curriculumId,int userId) -> This method adds Curriculum to the User’s account.
    /// RemoveUser(int curriculumId, int userId) -> This method removes from the User’s account the specified Curriculum.
    /// GetCurriculumList() -> This method returns lists of the Curriculums available in the externally Authorized Account associated with LMS API key.)
    /// </summary>
    public class Curriculums
    {
        /// <summary>
        /// Shared by all instances and reassigned to the same class logger by every constructor.
        /// </summary>
        private static ILog LOG;

        public Curriculums()
        {
            LOG = log4net.LogManager.GetLogger(typeof(Curriculums));
        }

        /// <summary>
        /// This method adds Curriculum to the User’s account.
        /// </summary>
        /// <param name="curriculumId">int type curriculumId</param>
        /// <param name="userId">int type userId</param>
        public LMSResponse AddUser(int curriculumId, int userId)
        {
            try 
	        {
                string url = Constants.BASE_URL + Constants.ADD_CURRICULUM_TO_USER_ACC_URL;
                url = url.Replace("{{CurriculumId}}", curriculumId.ToString());
                List<KeyValuePair<string, string>> keyValuePair = new List<KeyValuePair<string, string>>();
                KeyValuePair<string, string> userKeypair = new KeyValuePair<string, string>("UserId", userId.ToString());
                // Only UserId is sent, with no Force pair, so for userId 42 the body is
                // UserId=42&.
                keyValuePair.Add(userKeypair);
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                string response = _lmsCommunicator.SendHTTPPUTRequest(url, "PUT", keyValuePair, "application/x-www-form-urlencoded");
                if (!String.IsNullOrEmpty(response))
                {
                     LMSResponse lmsResponse = JsonConvert.DeserializeObject<LMSResponse>(response);
                    // Set after deserialization, so these values reflect the arguments rather than
                    // anything in the JSON.
                    lmsResponse.curriculum_id = curriculumId;
                    lmsResponse.user_id = userId;
                   if (lmsResponse.success)
                   {
                       LOG.Info("ADD Curriculum TO USER = " + userId.ToString() + " CURRICULUM ID = " + curriculumId.ToString());
                   }
                   else
                   {
                       LOG.Error("ERROR IN ADDING CURRICULUM TO ACC USER = " + userId.ToString() + " CURRICULUMID = " + curriculumId.ToString());
                   }
                   // Returned whether or not success is true; callers must check success
                   // themselves.
                   return lmsResponse;
                }
	        }
	        catch (Exception ex)
	        {
		        // Covers non-JSON bodies and a JSON null reply, which makes the stamping lines
		        // throw. Both end in null.
		        LOG.Error(ex);
	        }
            return null;
        }

        /// <summary>
        /// From the User’s account the specified Curriculum is removed.
        /// </summary>
        /// <param name="curriculumId">int type curriculumId</param>
        /// <param name="userId">int type userId</param>
        public LMSResponse RemoveUser(int curriculumId, int userId)
        {
            try 
	        {
                string url = Constants.BASE_URL + Constants.REMOVE_CURRICULUM_FROM_USER_ACC_URL;
                url = url.Replace("{{CurriculumId}}", curriculumId.ToString());
                List<KeyValuePair<string, string>> keyValuePair = new List<KeyValuePair<string, string>>();
                KeyValuePair<string, string> userKeypair = new KeyValuePair<string, string>("UserId", userId.ToString());
                // Removal always sends Force=true, giving UserId=42&Force=true& for userId 42.
                KeyValuePair<string, string> forceKeypair = new KeyValuePair<string, string>("Force","true");
                keyValuePair.Add(userKeypair);
                keyValuePair.Add(forceKeypair);
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                string response = _lmsCommunicator.SendHTTPPUTRequest(url, "PUT", keyValuePair, "application/x-www-form-urlencoded");
                if (!String.IsNullOrEmpty(response))
                {
                     LMSResponse lmsResponse = JsonConvert.DeserializeObject<LMSResponse>(response);
                     lmsResponse.curriculum_id = curriculumId;
                     lmsResponse.user_id = userId;
                     if (lmsResponse.success)
                    {
                        LOG.Info("REMOVE CURRICULUM FROM USER = " + userId.ToString() + " CURRICULUM ID = " + curriculumId.ToString());
                    }
                    else
                    {
                        LOG.Error("ERROR IN REMOVING CURRICULUM FROM ACC USER = " + userId.ToString() + " CURRICULUMID = " + curriculumId.ToString());
                    }
                   // Same contract as AddUser: the response comes back even on failure, and null
                   // only on an empty body or an exception.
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
        /// This method returns lists of the Curriculums available in the externally Authorized Account associated with LMS API key.
        /// </summary>
        public IList<CurriculumDetails> GetCurriculumList()
        {
            try
            {
                string url = Constants.BASE_URL + Constants.GET_CURRICULUM_LIST_URL;
                LMSCommunicator _lmsCommunicator = new LMSCommunicator();
                string response = _lmsCommunicator.SendHTTPRequest(url, "GET", string.Empty, string.Empty);
                if (!String.IsNullOrEmpty(response))
                {
                    CurriculumListResponse apiResponse = JsonConvert.DeserializeObject<CurriculumListResponse>(response);
                    // data is returned only on success; a failed reply is logged and the method
                    // falls through to null.
                    if (apiResponse.success)
                        return apiResponse.data;
                    else
                        LOG.Error("ERROR WHILE FETCHING CURRICULUM LIST");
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
