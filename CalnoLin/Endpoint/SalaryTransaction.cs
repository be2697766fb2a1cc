/*
 * Wraps the salary-transaction endpoints of a company-scoped REST API. Each method builds a
 * relative path from company and employee numbers and sends it through one of ApiCommunicator's
 * static GET, POST, PATCH or DELETE calls. It then turns the reply into an ApiResponse of
 * SalaryTransactionModel. A failed status code returns at once with
 * ApiCommunicator.HandleErrorResponse, while any success is reported as StatusCode 200, so a 201
 * or 204 also becomes 200. The class keeps no state, so its methods can be called in any order.
 */
using Newtonsoft.Json.Linq;
using CalnoLin.Model;
using CalnoLin.Response;
using CalnoLin.Utility;
using System.Collections.Generic;

namespace CalnoLin.Endpoint
{
    public class SalaryTransaction
    {
        /// <summary>
        /// Fetches one transaction addressed by salary type id plus transaction number under an
        /// employee, so the same transaction number can appear under different salary types.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> GetSalaryTransaction(int companyNumber, int employeeNumber, int salaryTypeId, int salaryTransactionNumber)
        {
            var response = ApiCommunicator.GET($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction/{salaryTypeId}/{salaryTransactionNumber}");
            // Every method checks IsSuccessStatusCode before reading the body, so error replies
            // are never parsed as models.
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }

            // Blocks the calling thread until the body is read, because every method here is
            // synchronous.
            var responseBody = response.Content.ReadAsStringAsync().Result;
            // Expects a single JSON object. A JSON array or an invalid body throws from
            // JObject.Parse instead of being returned as an error response.
            var parsedResponse = JObject.Parse(responseBody);
            // The collection initializer calls Add on the ElementList the ApiResponse already
            // holds rather than assigning a new list, so the result carries exactly one element.
            var apiResponse = new ApiResponse<SalaryTransactionModel>
            {
                StatusCode = 200,
                ElementList = { parsedResponse.ToObject<SalaryTransactionModel>() }
            };
            return apiResponse;
        }

        /// <summary>
        /// Lists the transactions of every employee in the company. Each array element becomes one
        /// model in ElementList, in the server's order, and an empty array gives status 200 with
        /// nothing added.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> GetSalaryTransactionList(int companyNumber)
        {
            var response = ApiCommunicator.GET($"company/{companyNumber}/salarytransaction");
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            var responseBody = response.Content.ReadAsStringAsync().Result;
            // Expects a JSON array. A JSON object body throws from JArray.Parse after a success
            // status.
            var parsedResponse = JArray.Parse(responseBody);
            var apiResponse = new ApiResponse<SalaryTransactionModel>();
            apiResponse.StatusCode = 200;
            foreach (var salaryTransaction in parsedResponse)
            {
                apiResponse.ElementList.Add(salaryTransaction.ToObject<SalaryTransactionModel>());
            }
            return apiResponse;
        }

        /// <summary>
        /// Same parsing as the company-wide list, with the path narrowed to one employee.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> GetSalaryTransactionListForEmployee(int companyNumber, int employeeNumber)
        {
            var response = ApiCommunicator.GET($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction");
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            var responseBody = response.Content.ReadAsStringAsync().Result;
            var parsedResponse = JArray.Parse(responseBody);
            var apiResponse = new ApiResponse<SalaryTransactionModel>();
            apiResponse.StatusCode = 200;
            foreach (var salaryTransaction in parsedResponse)
            {
                apiResponse.ElementList.Add(salaryTransaction.ToObject<SalaryTransactionModel>());
            }
            return apiResponse;
        }

        /// <summary>
        /// Posts the list for validation only. A success reply adds nothing to ElementList, so the
        /// status code alone carries the outcome and callers must read any failure details from the
        /// HandleErrorResponse result.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> ValidateSalaryTransactionList(int companyNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            // Wraps the whole list as one request body, and the same wrapper is used for every
            // write call in this class.
            var content = new SpecialMultiValueContent<List<SalaryTransactionModel>>(salaryTransactionList);
            var response = ApiCommunicator.POST($"company/{companyNumber}/salarytransaction/validation", content);
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            // The body is read but not parsed, so nothing in a success reply reaches the caller.
            var responseBody = response.Content.ReadAsStringAsync().Result;
            var apiResponse = new ApiResponse<SalaryTransactionModel>
            {
                StatusCode = 200
            };
            return apiResponse;
        }

        /// <summary>
        /// Creates one or more transactions for a single employee and returns the array the server
        /// sends back. Those models, rather than the ones passed in, hold any server-assigned
        /// values.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> CreateSalaryTransactionForEmployee(int companyNumber, int employeeNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var content = new SpecialMultiValueContent<List<SalaryTransactionModel>>(salaryTransactionList);
            var response = ApiCommunicator.POST($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction", content);
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            var responseBody = response.Content.ReadAsStringAsync().Result;
            var parsedResponse = JArray.Parse(responseBody);
            var apiResponse = new ApiResponse<SalaryTransactionModel>();
            apiResponse.StatusCode = 200;
            foreach (var salaryTransaction in parsedResponse)
            {
                apiResponse.ElementList.Add(salaryTransaction.ToObject<SalaryTransactionModel>());
            }
            return apiResponse;
        }

        /// <summary>
        /// Creates transactions for several employees in one POST to the company-level list path,
        /// which has no employee segment. The update and delete methods use the same path with
        /// PATCH and DELETE.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> CreateSalaryTransactionForMultipleEmployee(int companyNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var content = new SpecialMultiValueContent<List<SalaryTransactionModel>>(salaryTransactionList);
            var response = ApiCommunicator.POST($"company/{companyNumber}/salarytransaction/list", content);
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            var responseBody = response.Content.ReadAsStringAsync().Result;
            var parsedResponse = JArray.Parse(responseBody);
            var apiResponse = new ApiResponse<SalaryTransactionModel>();
            apiResponse.StatusCode = 200;
            foreach (var salaryTransaction in parsedResponse)
            {
                apiResponse.ElementList.Add(salaryTransaction.ToObject<SalaryTransactionModel>());
            }
            return apiResponse;
        }

        /// <summary>
        /// Uses PATCH with the list of models and returns the server's array of resulting
        /// transactions for the employee.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> UpdateSalaryTransactionForEmployee(int companyNumber, int employeeNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var content = new SpecialMultiValueContent<List<SalaryTransactionModel>>(salaryTransactionList);
            var response = ApiCommunicator.PATCH($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction", content);
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            var responseBody = response.Content.ReadAsStringAsync().Result;
            var parsedResponse = JArray.Parse(responseBody);
            var apiResponse = new ApiResponse<SalaryTransactionModel>();
            apiResponse.StatusCode = 200;
            foreach (var salaryTransaction in parsedResponse)
            {
                apiResponse.ElementList.Add(salaryTransaction.ToObject<SalaryTransactionModel>());
            }
            return apiResponse;
        }

        /// <summary>
        /// Multi-employee update: a PATCH to the list path, parsed the same way as the create
        /// replies.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> UpdateSalaryTransactionForMultipleEmployee(int companyNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var content = new SpecialMultiValueContent<List<SalaryTransactionModel>>(salaryTransactionList);
            var response = ApiCommunicator.PATCH($"company/{companyNumber}/salarytransaction/list", content);
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            var responseBody = response.Content.ReadAsStringAsync().Result;
            var parsedResponse = JArray.Parse(responseBody);
            var apiResponse = new ApiResponse<SalaryTransactionModel>();
            apiResponse.StatusCode = 200;
            foreach (var salaryTransaction in parsedResponse)
            {
                apiResponse.ElementList.Add(salaryTransaction.ToObject<SalaryTransactionModel>());
            }
            return apiResponse;
        }

        /// <summary>
        /// Identifies the transactions to delete by integer ids, sent as a DELETE request body. The
        /// multi-employee delete sends whole models instead.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> DeleteSalaryTransactionForEmployee(int companyNumber, int employeeNumber, List<int> salaryTransactionIdList)
        {
            var content = new SpecialMultiValueContent<List<int>>(salaryTransactionIdList);
            // Passes a body with DELETE, so the request relies on ApiCommunicator accepting
            // content for this verb.
            var response = ApiCommunicator.DELETE($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction", content);
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            var responseBody = response.Content.ReadAsStringAsync().Result;
            // Success is reported only through status 200, and ElementList gets no elements from
            // the reply.
            var apiResponse = new ApiResponse<SalaryTransactionModel>
            {
                StatusCode = 200,
            };
            return apiResponse;
        }

        /// <summary>
        /// Deletes across employees by sending full SalaryTransactionModel objects to the list
        /// path, not ids. Callers therefore need the models, for example from
        /// GetSalaryTransactionList.
        /// </summary>
        public ApiResponse<SalaryTransactionModel> DeleteSalaryTransactionForMultipleEmployee(int companyNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var content = new SpecialMultiValueContent<List<SalaryTransactionModel>>(salaryTransactionList);
            var response = ApiCommunicator.DELETE($"company/{companyNumber}/salarytransaction/list", content);
            if (!response.IsSuccessStatusCode)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(response);
            }
            var responseBody = response.Content.ReadAsStringAsync().Result;
            // As with the other delete, only the status code reports the result.
            var apiResponse = new ApiResponse<SalaryTransactionModel>
            {
                StatusCode = 200
            };
            return apiResponse;
        }
    }
}
