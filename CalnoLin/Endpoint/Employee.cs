/*
 * Wraps the employee endpoints of the payroll API, and each method sends one blocking request
 * through ApiCommunicator for a company number. On a non-success status, each method hands the
 * response to HandleErrorResponse. Otherwise it reads the JSON body, converts it with Json.NET
 * into EmployeeModel objects and returns them in an ApiResponse whose StatusCode is set to 200,
 * whatever the actual 2xx code was. Single-employee calls expect a JSON object and list calls
 * expect a JSON array. UpdateEmployeeList builds on UpdateEmployee: it sends one request per list
 * entry and merges the outcomes into one status and one error list.
 */
using Newtonsoft.Json.Linq;
using CalnoLin.Model;
using CalnoLin.Response;
using CalnoLin.Utility;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace CalnoLin.Endpoint
{
    public class Employee
    {
        /// <summary>
        /// Get Employee Model of the requested employee
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <param name="employeeNumber">Employee's number</param>
        /// <returns></returns>
        public ApiResponse<EmployeeModel> GetEmployee(int companyNumber, int employeeNumber)
        {
            HttpResponseMessage response;
            response = ApiCommunicator.GET($"company/{companyNumber}/employee/{employeeNumber}");

            // Any status outside 2xx returns the server's errors and no employee; the body is
            // never parsed on this path.
            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

            Model.EmployeeModel employee;
            // Result blocks the calling thread until the whole body is read.
            var jsonResponse = response.Content.ReadAsStringAsync().Result;
            // JObject.Parse throws if the body is empty or is not a JSON object, for example an
            // array, and the exception is not caught here.
            JObject employeeJson = JObject.Parse(jsonResponse);
            employee = employeeJson.ToObject<Model.EmployeeModel>();

            // The collection initializer without new adds the employee to the list the response
            // already holds, so ElementList ends with exactly one entry.
            return new ApiResponse<EmployeeModel>
            {
                StatusCode = 200,
                ElementList = { employee }
            };
        }

        /// <summary>
        /// Get list of Employee Model from requested company
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <returns></returns>
        public ApiResponse<EmployeeModel> GetEmployeeList(int companyNumber)
        {
            HttpResponseMessage response;
            response = ApiCommunicator.GET($"company/{companyNumber}/employee");

            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

            var jsonResponse = response.Content.ReadAsStringAsync().Result;
            // The list endpoint must return a JSON array; an empty array yields an empty
            // ElementList with status 200.
            JArray employeeArrayJson = JArray.Parse(jsonResponse);

            ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>();
            result.StatusCode = 200;

            // Each array item is converted separately, in the server's order. An item whose values
            // cannot convert to EmployeeModel, such as text where an int is expected, makes
            // ToObject throw and the whole call fails.
            foreach (JToken employeeJson in employeeArrayJson)
            {
                result.ElementList.Add(employeeJson.ToObject<Model.EmployeeModel>());
            }

            return result;
            
        }

        /// <summary>
        /// Get list of Employee Model of draft employees from requested company
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <returns></returns>
        public ApiResponse<EmployeeModel> GetDraftEmployeeList(int companyNumber)
        {
            HttpResponseMessage response;
            response = ApiCommunicator.GET($"company/{companyNumber}/employee/drafts");

            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

            var jsonResponse = response.Content.ReadAsStringAsync().Result;
            // Same parsing as GetEmployeeList, against the drafts path.
            JArray employeeArrayJson = JArray.Parse(jsonResponse);

            ApiResponse<EmployeeModel> result = new ApiResponse<EmployeeModel>();
            result.StatusCode = 200;

            foreach (JToken employeeJson in employeeArrayJson)
            {
                result.ElementList.Add(employeeJson.ToObject<Model.EmployeeModel>());
            }

            return result;

        }

        /// <summary>
        /// Create an employee
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <param name="employee">Employee data</param>
        /// <returns></returns>
        public ApiResponse<EmployeeModel> CreateEmployee(int companyNumber, EmployeeModel employee)
        {
            HttpResponseMessage response;

            // The model is handed to ApiCommunicator.POST as the request body. The object the
            // server returns, not the one passed in, is what comes back in ElementList.
            response = ApiCommunicator.POST($"company/{companyNumber}/employee", employee);

            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

            Model.EmployeeModel createdEmployee;
            var jsonResponse = response.Content.ReadAsStringAsync().Result;
            JObject employeeJson = JObject.Parse(jsonResponse);
            createdEmployee = employeeJson.ToObject<Model.EmployeeModel>();

            return new ApiResponse<EmployeeModel>
            {
                StatusCode = 200,
                ElementList = { createdEmployee }
            };
        }

        /// <summary>
        /// Create an employee draft
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <param name="employee">Employee data</param>
        /// <returns></returns>
        public ApiResponse<EmployeeModel> CreateDraftEmployee(int companyNumber, EmployeeModel employee)
        {
            HttpResponseMessage response;

            response = ApiCommunicator.POST($"company/{companyNumber}/employee/draft", employee);

            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

            Model.EmployeeModel createdEmployee;
            var jsonResponse = response.Content.ReadAsStringAsync().Result;
            JObject employeeJson = JObject.Parse(jsonResponse);
            createdEmployee = employeeJson.ToObject<Model.EmployeeModel>();

            return new ApiResponse<EmployeeModel>
            {
                StatusCode = 200,
                ElementList = { createdEmployee }
            };
        }

        /// <summary>
        /// Update an employee
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <param name="employeeNumber">Employee's number</param>
        /// <param name="employee">Employee data</param>
        /// <returns></returns>
        public ApiResponse<EmployeeModel> UpdateEmployee(int companyNumber, int employeeNumber, EmployeeModel employee)
        {
            HttpResponseMessage response;

            // PATCH addresses the employee by the separate employeeNumber argument, not by
            // employee.arbejder_nr. The result holds the object the server returns.
            response = ApiCommunicator.PATCH($"company/{companyNumber}/employee/{employeeNumber}", employee);

            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

            Model.EmployeeModel updatedEmployee;
            var jsonResponse = response.Content.ReadAsStringAsync().Result;
            JObject employeeJson = JObject.Parse(jsonResponse);
            updatedEmployee = employeeJson.ToObject<Model.EmployeeModel>();

            return new ApiResponse<EmployeeModel>
            {
                StatusCode = 200,
                ElementList = { updatedEmployee }
            };
        }

        /// <summary>
        /// Update an employee draft
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <param name="employeeNumber">Employee's number</param>
        /// <param name="employee">Employee data</param>
        /// <returns></returns>
        public ApiResponse<EmployeeModel> UpdateDraftEmployee(int companyNumber, int employeeNumber, EmployeeModel employee)
        {
            HttpResponseMessage response;

            // Same as UpdateEmployee, but on the draft path of that employee number.
            response = ApiCommunicator.PATCH($"company/{companyNumber}/employee/{employeeNumber}/draft", employee);

            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<EmployeeModel>(response);

            Model.EmployeeModel updatedEmployee;
            var jsonResponse = response.Content.ReadAsStringAsync().Result;
            JObject employeeJson = JObject.Parse(jsonResponse);
            updatedEmployee = employeeJson.ToObject<Model.EmployeeModel>();

            return new ApiResponse<EmployeeModel>
            {
                StatusCode = 200,
                ElementList = { updatedEmployee }
            };
        }
        
        /// <summary>
        /// Update an employee list
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <param name="employeeList">Employee data list</param>
        /// <returns></returns>
        public ApiResponse UpdateEmployeeList(int companyNumber, List<EmployeeModel> employeeList)
        {
            // Starts at -1, which is returned only when the list is empty, since the first
            // iteration overwrites it.
            ApiResponse result = new ApiResponse { StatusCode = -1 };
            ApiResponse<EmployeeModel> tempResult;


            // Requests run one after another and a failure does not stop the loop, so every
            // employee is attempted. A null list throws at Count.
            for(int i =0, length = employeeList.Count; i<length; i++)
            {
                // Each entry's own arbejder_nr supplies the employee number in the URL, so an
                // entry left at 0 is sent to employee 0.
                tempResult = UpdateEmployee(companyNumber, employeeList[i].arbejder_nr, employeeList[i]);

                // The first result fixes the status the others are compared with.
                if (i == 0)
                    result.StatusCode = tempResult.StatusCode;

                // Any later status that differs makes the total 207, and it stays 207 because
                // every later status then differs from it. For example, 200, 200 gives 200; 200,
                // 400 gives 207; 400, 400 gives 400.
                if (result.StatusCode != tempResult.StatusCode)
                    result.StatusCode = 207;


                // Successful updates always report 200, so only failed ones reach this branch.
                if (tempResult.StatusCode != 200)
                {
                    foreach (var error in tempResult.ErrorList)
                    {
                        // Index records the position in employeeList, not the employee number, so
                        // a caller can match each error to the entry it sent.
                        error.Index = i;
                        result.ErrorList.Add(error);
                    }
                        
                }
            }

            return result;
        }
    }
}
