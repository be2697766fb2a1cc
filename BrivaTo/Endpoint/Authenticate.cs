/*
 * Wraps the authentication endpoints. Login posts credentials and, on 200 OK, turns the company,
 * user and access parts of the JSON reply into a LoginResponse. Logout sends a GET and reports
 * only a status. Both pass any other status to ApiCommunicator.HandleErrorResponse.
 */
using Newtonsoft.Json.Linq;
using BrivaTo.Response;
using BrivaTo.Model;
using BrivaTo.Utility;
using System.IO;
using System.Net;

namespace BrivaTo.Endpoint
{
	public class Authenticate
	{
		public LoginResponse Login(string login, string password)
		{
			var postData = new { login = login, password = password };

			using HttpWebResponse response = ApiCommunicator.POST("authenticate/login", postData);

			if (response.StatusCode != HttpStatusCode.OK)
			{
				// Errors are first read as an untyped ApiResponse and then copied into a
				// LoginResponse, so callers get one return type for both outcomes.
				ApiResponse<object> apiResponse = ApiCommunicator.HandleErrorResponse<object>(response);

				LoginResponse errorResponse = new LoginResponse()
				{
					StatusCode = apiResponse.StatusCode
				};

				foreach (ApiError aError in apiResponse.ErrorList)
					errorResponse.ErrorList.Add(aError);

				return errorResponse;
			}

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
			// The body must be a JSON object with company, user and access properties; a missing
			// one gives a null token, and the ToObject call below then throws.
			JObject jsonContent = JObject.Parse(contentString);

			return new LoginResponse()
			{
				StatusCode = 200,
				Company = jsonContent["company"].ToObject<CompanyModel>(),
				User = jsonContent["user"].ToObject<UserModel>(),
				AccessRight = jsonContent["access"].ToObject<AccessRightModel>(),
			};
		}

		/// <summary>
		/// Returns the server's errors on a status other than 200 OK; otherwise the body is read but
		/// not inspected.
		/// </summary>
		public ApiResponse<object> Logout()
		{
			using HttpWebResponse response = ApiCommunicator.GET("authenticate/logout");

			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<object>(response);

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();

			return new ApiResponse<object>()
			{
				StatusCode = 200
			};
		}

	}
}
