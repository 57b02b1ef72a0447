/*
 * Wraps the LMS user endpoints. Each method builds a URL from Constants.BASE_URL plus an endpoint
 * constant, fills any {{UserId}}, {{LoginName}} or {{EmailId}} placeholder, sends the request
 * through a new LMSCommunicator and deserializes the JSON reply with Json.NET. Outcomes are logged
 * through one static log4net logger that every constructor call sets. PerformHandshake returns an
 * empty string after an exception, AddUser lets exceptions propagate, and every other method
 * catches all exceptions, logs them and returns null; an empty reply also gives null. Some methods
 * return the envelope even when success is false, after stamping request values such as user_id
 * onto it, while others return null in that case.
 */
namespace LMSAdapter
{
    using log4net;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;


    /// <summary>
    /// Each method opens a new LMSCommunicator per call, so instances hold no connection or request
    /// state.
    /// </summary>
    public class Users
    {
        #region CONSTANTS

        /// <summary>
        /// Static, so all instances share it; every constructor call reassigns it with the same
        /// logger.
        /// </summary>
        private static ILog LOG;

        #endregion

        #region constructor

        //DEFAULT CONSTRUCTOR
        public Users()
        {
            Users.LOG = LogManager.GetLogger(typeof(Users));
        }

        #endregion

        /// <summary>
        /// Perform Handshake with LMS with post request
        /// </summary>
        /// <returns>Returns returns success message</returns>
        public string PerformHandshake()
        {
            // Starts empty, so a failed request makes the method return an empty string rather
            // than null.
            string strJsonResult = string.Empty;
            try
            {
                // A plain GET on the base URL with no body and no content type; the reply is
                // returned unparsed and unchecked, and Main discards it.
                strJsonResult = new LMSCommunicator().SendHTTPRequest(Constants.BASE_URL, "GET", string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);
            }
            return strJsonResult;
        }


        /// <summary>
        /// Posting user data to LMS
        /// </summary>
        /// <param name="lMSCreateUser"></param>
        /// <returns></returns>
        public string AddUser(LMSCreateUser lMSCreateUser)
        {
            #region Newtonsoft.Json

            // There is no try/catch here, unlike AddNewUser, so an exception from the request or
            // from parsing reaches the caller.
            string strJsonResult = new LMSCommunicator().SendHTTPRequest(Constants.BASE_URL + Constants.ADD_USER_URL, "POST", JsonConvert.SerializeObject(lMSCreateUser), "application/json");

            if (!string.IsNullOrEmpty(strJsonResult))
            {
                //Deserialize response to object . . .
                LMSResponse apiResponse = JsonConvert.DeserializeObject<LMSResponse>(strJsonResult);

                // success only picks the log line; the raw JSON string is returned either way, and
                // an empty reply is returned without any logging.
                if (apiResponse.success)
                {
                    Users.LOG.Info("Successfully Submitted User At LMS ...!!!");
                }
                else
                {
                    Users.LOG.Error("Something went wrong while creating user at LMS ...!!!");
                }
            }
            return strJsonResult;
            #endregion

        }

        /// <summary>
        /// POST USER DATA TO LMS
        /// </summary>
        /// <param name="lMSCreateUser"></param>
        /// <returns></returns>
        public LMSResponse AddNewUser(LMSCreateUser lMSCreateUser)
        {
            try
            {
                // Sends the same request as AddUser, but the reply is parsed into an LMSResponse
                // and errors are caught.
                string strJsonResult = new LMSCommunicator().SendHTTPRequest(Constants.BASE_URL + Constants.ADD_USER_URL, "POST", JsonConvert.SerializeObject(lMSCreateUser), "application/json");

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    LMSResponse apiResponse = JsonConvert.DeserializeObject<LMSResponse>(strJsonResult);
                    // The submitted email is copied onto the reply before success is checked, so
                    // callers can match even failed replies to their user.
                    apiResponse.email = lMSCreateUser.email;
                    if (apiResponse.success)
                    {
                        Users.LOG.Info("Successfully Submitted User At LMS ...!!!");
                    }
                    else
                    {
                        Users.LOG.Error("Something went wrong while creating user at LMS ...!!!");
                    }

                    // Returned whether or not success is true, so callers must test success; null
                    // means an empty reply or an exception.
                    return apiResponse;
                }
            }
            catch (Exception ex)
            {

                Users.LOG.Error(ex);
            }

            // Reached after an empty reply or a caught exception.
            return null;
        }

        /// <summary>
        /// Get All user's List & details
        /// </summary>
        /// <returns></returns>
        public List<UserDetails> GetAllUser()
        {
            try
            {
                // GET with no body; this endpoint has no placeholder to fill.
                string strJsonResult = new LMSCommunicator().SendHTTPRequest(Constants.BASE_URL + Constants.GET_ALL_USER_URL, "GET", string.Empty, string.Empty);

                // An empty or null reply skips parsing and falls through to return null.
                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    GetAllUserDetailsResponse apiResponse = JsonConvert.DeserializeObject<GetAllUserDetailsResponse>(strJsonResult);

                    if (apiResponse.success)
                    {
                        // Only the data list leaves the method, so a failure reply, an empty reply
                        // and an exception all look the same to the caller: null.
                        return apiResponse.data;
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE FETCHING USER LIST");
                    }
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }

            return null;
        }

        /// <summary>
        /// Get Catelog list of the specified user
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<CatelogDetails> GetCatelogList(int userId)
        {
            try
            {
                string strURL = Constants.BASE_URL + Constants.GET_CATELOG_OF_USER_URL;
                // Replace swaps every {{UserId}} in the template; for example, user 42 puts the
                // text 42 where the placeholder stood. A template without the placeholder is sent
                // unchanged.
                strURL = strURL.Replace("{{UserId}}", userId.ToString());

                string strJsonResult = new LMSCommunicator().SendHTTPRequest(strURL, "GET", string.Empty, string.Empty);

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    CatelogResponse apiResponse = JsonConvert.DeserializeObject<CatelogResponse>(strJsonResult);

                    // As in GetAllUser, only data is returned, and a success-false reply becomes
                    // null.
                    if (apiResponse.success)
                    {
                        return apiResponse.data;
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE FETCHING CATELOG LIST");
                    }
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }

            return null;
        }

        /// <summary>
        /// Get User Details by user id
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public UserInfoResponse GetUserDetailsByUserId(int userId)
        {
            try
            {
                string strURL = Constants.BASE_URL + Constants.GET_USER_DETAILS_URL;
                strURL = strURL.Replace("{{UserId}}", userId.ToString());

                string strJsonResult = new LMSCommunicator().SendHTTPRequest(strURL, "GET", string.Empty, string.Empty);

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    UserInfoResponse apiResponse = JsonConvert.DeserializeObject<UserInfoResponse>(strJsonResult);
                    // user_id comes from the argument, not the JSON, and overwrites any value the
                    // reply held.
                    apiResponse.user_id = userId;

                    // A success-false reply is logged but still returned below, so its error
                    // field, if the server filled it, reaches the caller.
                    if (apiResponse.success)
                    {
                        //do nothing here
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE FETCHING CATELOG LIST");
                    }

                    return apiResponse;
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }

            return null;
        }

        /// <summary>
        /// Activate OR Deactivate User Accounts
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="IsActive"></param>
        /// <returns></returns>
        public LMSResponse ActivateORDeactivateUser(int userId, int IsActive)
        {
            try
            {
                string strURL = string.Empty;
                // 1 selects the activate endpoint and 0 the deactivate one; both templates are
                // then filled by the same Replace.
                if (IsActive == 1)
                {
                    //Activate the User
                    strURL = Constants.BASE_URL + Constants.ACTIVATE_USER_URL;
                }
                else if (IsActive == 0)
                {
                    //Deactivate the User
                    strURL = Constants.BASE_URL + Constants.DEACTIVATE_USER_URL;
                }

                strURL = strURL.Replace("{{UserId}}", userId.ToString());


                // PUT with an empty form list: no fields are sent, and the chosen endpoint alone
                // decides the action.
                string strJsonResult = new LMSCommunicator().SendHTTPPUTRequest(strURL, "PUT", new List<KeyValuePair<string, string>>(), "application/x-www-form-urlencoded");

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    LMSResponse apiResponse = JsonConvert.DeserializeObject<LMSResponse>(strJsonResult);
                    // The id is stamped from the argument so the caller can tell which user a
                    // reply belongs to.
                    apiResponse.user_id = userId;

                    if (apiResponse.success)
                    {
                        // IsActive is tested again only to choose the log line.
                        if (IsActive == 1)
                        {
                            //Activated User
                            Users.LOG.Info("ACTIVATED USER ID = " + userId.ToString());
                        }
                        else if (IsActive == 0)
                        {
                            //Deactivated User
                            Users.LOG.Info("DEACTIVATED USER ID = " + userId.ToString());
                        }
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE ACT/DACT USER ACC  USERID = " + userId.ToString());
                    }

                    // Returned even when success is false; null comes only from an empty reply or
                    // an exception.
                    return apiResponse;
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }

            return null;
        }

        /// <summary>
        /// Get auto Login URL
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public AutoLoginURLResponse GetAutoLoginURL(string loginName)
        {
            try
            {
                // Used only to build the absolute URL when success is true.
                Uri baseURI = null;

                string strURL = Constants.BASE_URL + Constants.GET_AUTO_LOGIN_URL;
                // The login name is escaped, so a name with '/', '?' or spaces stays one path segment.
                strURL = strURL.Replace("{{LoginName}}", Uri.EscapeDataString(loginName));

                string strJsonResult = new LMSCommunicator().SendHTTPRequest(strURL, "GET", string.Empty, string.Empty);

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    AutoLoginURLResponse apiResponse = JsonConvert.DeserializeObject<AutoLoginURLResponse>(strJsonResult);
                    // login_name is the unescaped argument, not the escaped text sent in the URL.
                    apiResponse.login_name = loginName;

                    if (apiResponse.success)
                    {
                        //entire url to redirect to lms page directly appending base url with current url . . .
                        baseURI = new Uri(Constants.BASE_URL);
                        // data holds a link relative to BASE_URL. Under URI resolution, a value
                        // starting with '/' replaces the base's whole path, a value without it
                        // replaces the text after the base's last '/', and an absolute URL is kept
                        // as it is.
                        baseURI = new Uri(baseURI, apiResponse.data);
                        // data now holds the absolute URL; on a success-false reply it keeps
                        // whatever the server sent.
                        apiResponse.data = baseURI.ToString();
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE GETTING AUTO LOGIN URL");
                    }

                    return apiResponse;
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }

            return null;
        }

        /// <summary>
        /// Logout User by login Name
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public AutoLoginURLResponse LogoutUser(string loginName)
        {
            try
            {

                // Built like the auto-login URL, but with the logout endpoint.
                string strURL = Constants.BASE_URL + Constants.LOGOUT_USER;
                // Escaped as in the auto-login URL.
                strURL = strURL.Replace("{{LoginName}}", Uri.EscapeDataString(loginName));

                string strJsonResult = new LMSCommunicator().SendHTTPRequest(strURL, "GET", string.Empty, string.Empty);

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    AutoLoginURLResponse apiResponse = JsonConvert.DeserializeObject<AutoLoginURLResponse>(strJsonResult);

                    // The reply reuses AutoLoginURLResponse, but login_name is not copied from the
                    // argument here, and a success-false reply becomes null instead of being
                    // returned.
                    if (apiResponse.success)
                    {

                        return apiResponse;
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE GETTING AUTO LOGIN URL");
                    }
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }

            return null;
        }

        /// <summary>
        /// Get user information by email ID
        /// </summary>
        /// <param name="emailId"></param>
        /// <returns></returns>
        public UserInformationDetails GetUserListByEmailID(string emailId)
        {
            try
            {
                string strURL = Constants.BASE_URL + Constants.GET_USER_DETAILS_BY_EMAIL;
                // The email is escaped, so characters such as '+' or '#' reach the server unchanged.
                strURL = strURL.Replace("{{EmailId}}", Uri.EscapeDataString(emailId));

                string strJsonResult = new LMSCommunicator().SendHTTPRequest(strURL, "GET", string.Empty, string.Empty);

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    UserInformationDetails apiResponse = JsonConvert.DeserializeObject<UserInformationDetails>(strJsonResult);

                    // data is a list, so an email shared by several accounts yields several
                    // entries; a success-false reply becomes null.
                    if (apiResponse.success)
                    {
                        return apiResponse;
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE GETTING INFO BY EMAIL ID = " + emailId);
                    }
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }

            return null;
        }

        /// <summary>
        /// Multiple Users can have the same login name, email address or nmls id at LMS, 
        /// so in some scenarios it is necessary to confirm if a user account with a specific combination of login name + password exists in order to confirm if it’s the same person .
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public AccountInfo GetAccountInfo(string loginName,string password)
        {
            try
            {
                string strURL = Constants.BASE_URL + Constants.GET_USER_ACCOUNT_INFO;
                // The login name and password go to SendHTTPPOSTRequest as separate arguments, not
                // as a key/value list, and the URL has no placeholder to fill.
                string strJsonResult = new LMSCommunicator().SendHTTPPOSTRequest(strURL, "POST", "application/x-www-form-urlencoded", loginName, password);

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    AccountInfo apiResponse = JsonConvert.DeserializeObject<AccountInfo>(strJsonResult);

                    // Only success is checked here; callers read found and userId from the
                    // returned object.
                    if (apiResponse.success)
                    {
                        return apiResponse;
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE GETTING ACCOUNT INFO BY LOGIN = " + loginName);
                    }
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }
            return null;
        }

        /// <summary>
        /// Update User information
        /// </summary>
        /// <param name="userDetails"></param>
        /// <returns></returns>
        public AutoLoginURLResponse UpdateUserInfo(UserDetails userDetails)
        {
            try
            {
                string strURL = Constants.BASE_URL + Constants.UPDATE_USER_INFO;
                // userDetails.id fills the placeholder and is parsed to an int again after the
                // reply arrives.
                strURL = strURL.Replace("{{UserId}}", userDetails.id.ToString());

                // Only non-empty fields join the form, so a null or empty property is left out of
                // the request rather than sent blank; with none set, the PUT carries no fields.
                List<KeyValuePair<string, string>> keyValuePairs = new List<KeyValuePair<string, string>>();
                if (!string.IsNullOrEmpty(userDetails.login)) keyValuePairs.Add(new KeyValuePair<string, string>("login",userDetails.login));
                if (!string.IsNullOrEmpty(userDetails.name)) keyValuePairs.Add(new KeyValuePair<string, string>("name",userDetails.name));
                if (!string.IsNullOrEmpty(userDetails.NMLSProvider)) keyValuePairs.Add(new KeyValuePair<string, string>("NMLSProvider",userDetails.NMLSProvider));
                if (!string.IsNullOrEmpty(userDetails.nmls_id)) keyValuePairs.Add(new KeyValuePair<string, string>("nmls_id",userDetails.nmls_id));
                if (!string.IsNullOrEmpty(userDetails.surname)) keyValuePairs.Add(new KeyValuePair<string, string>("surname",userDetails.surname));
                if (!string.IsNullOrEmpty(userDetails.email)) keyValuePairs.Add(new KeyValuePair<string, string>("email", userDetails.email));

                // Uses the same form-encoded PUT helper as ActivateORDeactivateUser.
                string strJsonResult = new LMSCommunicator().SendHTTPPUTRequest(strURL, "PUT", keyValuePairs, "application/x-www-form-urlencoded");

                if (!string.IsNullOrEmpty(strJsonResult))
                {
                    //Deserialize response to object . . .
                    AutoLoginURLResponse apiResponse = JsonConvert.DeserializeObject<AutoLoginURLResponse>(strJsonResult);
                    // int.Parse throws on a non-numeric id; the catch below logs it and the method
                    // returns null even though the PUT was already sent.
                    apiResponse.user_id = int.Parse(userDetails.id);
                    // email comes from the request, so it is the value that was sent, or null or
                    // empty when the form left it out.
                    apiResponse.email = userDetails.email;

                    if (apiResponse.success)
                    {
                        Users.LOG.Info("Successfully Updated User At LMS ...!!!");
                    }
                    else
                    {
                        Users.LOG.Error("ERROR WHILE UPDATE USER INFO = " + userDetails.id);
                    }

                    // Returned even when success is false, with user_id and email already set.
                    return apiResponse;
                }

            }
            catch (Exception ex)
            {
                Users.LOG.Error(ex);

            }
            return null;
        }

    }


}
