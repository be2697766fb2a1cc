/*
 * Logs a user in and out against the payroll server through ApiCommunicator. Login posts the
 * credentials and, on a success status, reads the JSON body and splits its company, user and
 * access members into separate models. On failure it copies the status code and each error from
 * HandleErrorResponse into a LoginResponse. Logout sends a GET and reports either the server's
 * errors or a plain 200.
 */
using Newtonsoft.Json.Linq;
using CalnoLin.Response;
using CalnoLin.Utility;

namespace CalnoLin.Endpoint
{
    public class Authenticate
    {
        /// <summary>
        /// Login in the payroll server
        /// </summary>
        /// <param name="login">Login username</param>
        /// <param name="password">Login password</param>
        /// <returns>LoginResponse</returns>
        public LoginResponse Login(string login, string password)
        {
            // The anonymous type takes its member names from the variables, so the body object has
            // members named login and password.
            var element = new { login, password };

            var response = ApiCommunicator.POST("authenticate/login", element);

            if (!response.IsSuccessStatusCode)
            {
                ApiResponse<object> errorResult = ApiCommunicator.HandleErrorResponse<object>(response);
                LoginResponse result = new LoginResponse
                {
                    StatusCode = errorResult.StatusCode
                };
                foreach (var error in errorResult.ErrorList)
                {
                    result.ErrorList.Add(error);
                }

                return result;
            }
            else
            {
                var tokenString = response.Content.ReadAsStringAsync().Result;
                JObject joResponse = JObject.Parse(tokenString);

                // Any 2xx status is reported as 200. If the body lacks company, user or access,
                // the indexer yields null and calling ToObject on it throws, so no partial result
                // is returned.
                return new LoginResponse
                {
                    StatusCode = 200,
                    Company = joResponse["company"].ToObject<Model.CompanyModel>(),
                    User = joResponse["user"].ToObject<Model.UserModel>(),
                    AccessRight = joResponse["access"].ToObject<Model.AccessRightModel>()
                };
                
            }
            
        }

        /// <summary>
        /// A failed status is returned with the server's errors; on success the body is read, but
        /// not checked, and 200 is reported.
        /// </summary>
        public ApiResponse<object> Logout()
        {
            var response = ApiCommunicator.GET("authenticate/logout");

            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<object>(response);

            var responseData = response.Content.ReadAsStringAsync().Result;

            return new ApiResponse<object>
            {
                StatusCode = 200
            };

            
        }
    }
}
