/*
 * Wraps the company employee endpoints. Each method builds a company-scoped path and sends GET,
 * POST or PATCH through ApiCommunicator. Any status other than 200 OK goes to HandleErrorResponse;
 * otherwise the body becomes EmployeeModel entries in the ElementList of an ApiResponse.
 * Single-record calls expect a JSON object and give one element, while list calls expect a JSON
 * array and give one element per entry. Draft variants differ only in their path, and
 * UpdateEmployeeList builds on UpdateEmployee with one PATCH per model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using BrivaTo.Response;
using BrivaTo.Model;
using BrivaTo.Utility;

namespace BrivaTo.Endpoint
{
	public class Employee
	{
		public ApiResponse<EmployeeModel> GetEmployee(int companyNumber, int employeeNumber)
		{
			using HttpWebResponse response = ApiCommunicator.GET(string.Format("company/{0}/employee/{1}", companyNumber, employeeNumber));

			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
			JObject jsonContent = JObject.Parse(contentString);

			// The collection initializer calls Add on the ElementList that ApiResponse already
			// holds, so the result carries exactly one element.
			ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>() 
			{ 
				StatusCode = 200,
				ElementList = { jsonContent.ToObject<EmployeeModel>() }
			};

			return result;
		}
		public ApiResponse<EmployeeModel> GetEmployeeList(int companyNumber)
		{
			using HttpWebResponse response = ApiCommunicator.GET(string.Format("company/{0}/employee", companyNumber));
			
			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
			// The body must be a JSON array; an empty array gives status 200 with no elements.
			JArray jsonContent = JArray.Parse(contentString);

			ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>();
			result.StatusCode = 200;
			foreach (JToken jsonValue in jsonContent)
				result.ElementList.Add(jsonValue.ToObject<EmployeeModel>());

			return result;
		}
		public ApiResponse<EmployeeModel> GetDraftEmployeeList(int companyNumber)
		{
			using HttpWebResponse response = ApiCommunicator.GET(string.Format("company/{0}/employee/drafts", companyNumber));

			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
			JArray jsonContent = JArray.Parse(contentString);

			ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>();
			result.StatusCode = 200;
			foreach (JToken jsonValue in jsonContent)
				result.ElementList.Add(jsonValue.ToObject<EmployeeModel>());

			return result;
		}

		/// <summary>
		/// The element returned is parsed from the server's reply, not copied from the submitted
		/// model, so values the server sets appear in it.
		/// </summary>
		public ApiResponse<EmployeeModel> CreateEmployee(int companyNumber, EmployeeModel employee)
		{
			using HttpWebResponse response = ApiCommunicator.POST(string.Format("company/{0}/employee", companyNumber), employee);

			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
			JObject jsonContent = JObject.Parse(contentString);

			ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>()
			{
				StatusCode = 200,
				ElementList = { jsonContent.ToObject<EmployeeModel>() }
			};

			return result;
		}
		public ApiResponse<EmployeeModel> CreateDraftEmployee(int companyNumber, EmployeeModel employee)
		{
			using HttpWebResponse response = ApiCommunicator.POST(string.Format("company/{0}/employee/draft", companyNumber), employee);

			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
			JObject jsonContent = JObject.Parse(contentString);

			ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>()
			{
				StatusCode = 200,
				ElementList = { jsonContent.ToObject<EmployeeModel>() }
			};

			return result;
		}

		/// <summary>
		/// The employeeNumber in the URL picks the record to patch, not employee.arbejder_nr.
		/// </summary>
		public ApiResponse<EmployeeModel> UpdateEmployee(int companyNumber, int employeeNumber, EmployeeModel employee)
		{
			using HttpWebResponse response = ApiCommunicator.PATCH(string.Format("company/{0}/employee/{1}", companyNumber, employeeNumber), employee);

			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
			JObject jsonContent = JObject.Parse(contentString);

			ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>()
			{
				StatusCode = 200,
				ElementList = { jsonContent.ToObject<EmployeeModel>() }
			};

			return result;
		}
		/// <summary>
		/// Same as UpdateEmployee but patches the draft path of the record.
		/// </summary>
		public ApiResponse<EmployeeModel> UpdateDraftEmployee(int companyNumber, int employeeNumber, EmployeeModel employee)
		{
			using HttpWebResponse response = ApiCommunicator.PATCH(string.Format("company/{0}/employee/{1}/draft", companyNumber, employeeNumber), employee);

			if (response.StatusCode != HttpStatusCode.OK)
				return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

			string contentString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
			JObject jsonContent = JObject.Parse(contentString);

			ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>()
			{
				StatusCode = 200,
				ElementList = { jsonContent.ToObject<EmployeeModel>() }
			};

			return result;
		}

		/// <summary>
		/// Updates each model in list order with its own UpdateEmployee call and merges the
		/// outcomes into one ApiResponse; no rollback is sent, so earlier successes stay applied
		/// when later items fail.
		/// </summary>
		public ApiResponse UpdateEmployeeList(int companyNumber, List<EmployeeModel> employeeList)
		{
			// The value -1 survives only for an empty list, where no request is made.
			ApiResponse result = new ApiResponse() { StatusCode = -1 };

			for (int i = 0, length = employeeList.Count; i < length; i++)
			{
				ApiResponse<EmployeeModel> response = UpdateEmployee(companyNumber, employeeList[i].arbejder_nr, employeeList[i]);

				// The first item's status seeds the combined status.
				if(i == 0)
					result.StatusCode = response.StatusCode;

				// Any later status that differs switches the result to 207, and it stays there:
				// 200, 200 gives 200; 200, 400 gives 207; 400, 400 gives 400; 400, 200, 200 stays
				// 207.
				if (result.StatusCode != response.StatusCode)
					result.StatusCode = 207;

				if (response.StatusCode != 200)
				{
					foreach (ApiError aError in response.ErrorList)
					{
						// Index records the list position of the failing item, because the merged
						// ErrorList mixes errors from every failure.
						aError.Index = i;
						result.ErrorList.Add(aError);
					}
				}
			}

			return result;
		}
	}
}
