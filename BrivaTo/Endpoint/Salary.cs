/*
 * Resets the salary data of one employee type in a company with a POST, returning either status
 * 200 or the server's errors.
 */
using BrivaTo.Utility;
using BrivaTo.Response;
using System.Net;
using System.IO;
using Newtonsoft.Json.Linq;
namespace BrivaTo.Endpoint
{
	public class Salary
	{
		public ApiResponse Reset(int companyNumber, int employeeTypeId)
		{
			var postData = new {  };

			using HttpWebResponse response = ApiCommunicator.POST(string.Format("company/{0}/salary/employeetype/{1}/reset", companyNumber, employeeTypeId), postData);

			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<object>(response);

			// The body is read and discarded; success is shown only by status 200.
			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();

			return new ApiResponse()
			{
				StatusCode = 200
			};
		}
	}
}
