/*
 * Wraps the salary transaction routes of a remote HTTP API, one public method per route, each
 * built on ApiCommunicator's GET, POST, PATCH or DELETE helpers with a path made from the integer
 * arguments. Every method sends its request and hands any status other than 200 to
 * ApiCommunicator.HandleErrorResponse. On 200, the read and create/update methods parse the JSON
 * body into SalaryTransactionModel items in an ApiResponse's ElementList, while the validation and
 * delete methods read the body and return a bare 200 response. Write methods wrap their list in an
 * anonymous object with one elementList property before sending. The class has no fields, so calls
 * share no state and need no set order.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using BrivaTo.Model;
using BrivaTo.Response;
using BrivaTo.Utility;

namespace BrivaTo.Endpoint
{
    /// <summary>
    /// Holds no fields and takes no constructor arguments, so one instance can serve any number of
    /// calls.
    /// </summary>
    public class SalaryTransaction
    {
        /// <summary>
        /// Retrieves a salary transaction
        /// </summary>
        /// <param name="companyNumber">Company number ((i.e., customer number)</param>
        /// <param name="employeeNumber">Employee number</param>
        /// <param name="salaryTypeId">Salary type ID</param>
        /// <param name="salaryTransactionNumber">Salary transaction number</param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> GetSalaryTransaction(int companyNumber, int employeeNumber, int salaryTypeId, int salaryTransactionNumber)
        {
            ApiResponse<SalaryTransactionModel> apiResponse;
            // With companyNumber 5, employeeNumber 12, salaryTypeId 3 and salaryTransactionNumber
            // 7, the relative path is "company/5/employee/12/salarytransaction/3/7"; the salary
            // type and transaction number together pick out the single record.
            HttpWebResponse webResponse = ApiCommunicator.GET($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction/{salaryTypeId}/{salaryTransactionNumber}");

            // Only exactly 200 counts as success; any other status, including other 2xx codes such
            // as 201 or 204, is routed to the error handler.
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                apiResponse = ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }
            else
            {
                // The using block disposes the response stream once the whole body has been read
                // into a string.
                using (Stream dataStream = webResponse.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(dataStream);
                    string jsonString = reader.ReadToEnd();

                    // This route is expected to return one JSON object; JObject.Parse throws a
                    // JsonReaderException on an array or malformed body, and nothing here catches
                    // it.
                    JObject obj = JObject.Parse(jsonString);

                    // The ElementList = { ... } form calls Add on the list ApiResponse already
                    // holds rather than assigning a new one, so it relies on ApiResponse creating
                    // ElementList itself; the result carries exactly one element.
                    apiResponse = new ApiResponse<SalaryTransactionModel> { StatusCode = (int)HttpStatusCode.OK, ElementList = { (obj.ToObject<SalaryTransactionModel>()) } };
                }
            }

            // apiResponse is assigned on both branches, so it is always set by this point.
            return apiResponse;
        }

        /// <summary>
        /// Retrieves all salary transactions
        /// </summary>
        /// <param name="companyNumber">Company number ((i.e., customer number)</param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> GetSalaryTransactionList(int companyNumber)
        {
            ApiResponse<SalaryTransactionModel> apiResponse;
            // The company-wide route has no employee segment: companyNumber 5 gives
            // "company/5/salarytransaction".
            HttpWebResponse webResponse = ApiCommunicator.GET($"company/{companyNumber}/salarytransaction");

            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                apiResponse = ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }
            else
            {
                using (Stream dataStream = webResponse.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(dataStream);
                    string jsonString = reader.ReadToEnd();

                    // List routes are expected to return a top-level JSON array; JArray.Parse
                    // throws on an object body, and a body of "[]" yields a 200 response with an
                    // empty ElementList.
                    JArray array = JArray.Parse(jsonString);

                    apiResponse = new ApiResponse<SalaryTransactionModel> { StatusCode = (int)HttpStatusCode.OK };

                    // Each array element is converted on its own with ToObject and appended, so
                    // ElementList keeps the server's order.
                    foreach (JToken item in array)
                    {
                        apiResponse.ElementList.Add(item.ToObject<SalaryTransactionModel>());
                    }
                }
            }

            return apiResponse;
        }

        /// <summary>
        /// Returns salary transactions for the given employee
        /// </summary>
        /// <param name="companyNumber"></param>
        /// <param name="employeeNumber"></param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> GetSalaryTransactionListForEmployee(int companyNumber, int employeeNumber)
        {
            ApiResponse<SalaryTransactionModel> apiResponse;
            // companyNumber 5 and employeeNumber 12 give
            // "company/5/employee/12/salarytransaction"; the response is handled the same way as
            // in GetSalaryTransactionList.
            HttpWebResponse webResponse = ApiCommunicator.GET($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction");

            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                apiResponse = ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }
            else
            {
                using (Stream dataStream = webResponse.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(dataStream);
                    string jsonString = reader.ReadToEnd();

                    JArray array = JArray.Parse(jsonString);

                    apiResponse = new ApiResponse<SalaryTransactionModel> { StatusCode = (int)HttpStatusCode.OK };

                    foreach (JToken item in array)
                    {
                        apiResponse.ElementList.Add(item.ToObject<SalaryTransactionModel>());
                    }
                }
            }

            return apiResponse;
        }

        /// <summary>
        /// Validates a item list of salary transactions
        /// </summary>
        /// <param name="companyNumber"></param>
        /// <param name="salaryTransactionList"></param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> ValidateSalaryTransactionList(int companyNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            // The list is sent wrapped under a property named elementList rather than as a bare
            // array; a null list is passed on as a null elementList value.
            var body = new { elementList = salaryTransactionList };

            // companyNumber 5 gives "company/5/salarytransaction/validation"; the transactions are
            // only checked by this route, not stored.
            HttpWebResponse webResponse = ApiCommunicator.POST($"company/{companyNumber}/salarytransaction/validation", body);
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }

            // The body is read to its end but never parsed, so the caller learns the outcome from
            // StatusCode alone, and failure details come only through HandleErrorResponse.
            using (Stream dataStream = webResponse.GetResponseStream())
            {
                StreamReader reader = new StreamReader(dataStream);
                string jsonString = reader.ReadToEnd();
            }

            // ElementList here holds whatever ApiResponse starts with, since nothing is added to
            // it.
            return new ApiResponse<SalaryTransactionModel> { StatusCode = (int)HttpStatusCode.OK };
        }

        /// <summary>
        /// Creates a salary transaction for given employee
        /// </summary>
        /// <param name="companyNumber"></param>
        /// <param name="employeeNumber"></param>
        /// <param name="salaryTransactionList"></param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> CreateSalaryTransactionForEmployee(int companyNumber, int employeeNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var body = new { elementList = salaryTransactionList };

            // Creation uses POST on the same per-employee path that
            // GetSalaryTransactionListForEmployee reads with GET.
            HttpWebResponse webResponse = ApiCommunicator.POST($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction", body);
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }

            using (Stream dataStream = webResponse.GetResponseStream())
            {
                StreamReader reader = new StreamReader(dataStream);
                string jsonString = reader.ReadToEnd();

                // The response is expected to be an array of the created transactions, which are
                // copied into ElementList in server order.
                JArray array = JArray.Parse(jsonString);

                ApiResponse<SalaryTransactionModel> response = new ApiResponse<SalaryTransactionModel>
                {
                    StatusCode = (int)HttpStatusCode.OK,
                };

                foreach (JToken item in array)
                {
                    response.ElementList.Add(item.ToObject<SalaryTransactionModel>());
                }

                // Returning from inside the using block still disposes the stream on the way out.
                return response;
            }
        }

        /// <summary>
        /// Creates a list of salary transactions for given employees
        /// </summary>
        /// <param name="companyNumber"></param>
        /// <param name="salaryTransactionList"></param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> CreateSalaryTransactionForMultipleEmployee(int companyNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var body = new { elementList = salaryTransactionList };

            // The "/list" suffix selects the route for several employees; the path carries no
            // employee number, so none is sent beyond what the models themselves hold.
            HttpWebResponse webResponse = ApiCommunicator.POST($"company/{companyNumber}/salarytransaction/list", body);
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }

            using (Stream dataStream = webResponse.GetResponseStream())
            {
                StreamReader reader = new StreamReader(dataStream);
                string jsonString = reader.ReadToEnd();

                // As in the single-employee create, a body that is not a JSON array makes
                // JArray.Parse throw out of this method.
                JArray array = JArray.Parse(jsonString);

                ApiResponse<SalaryTransactionModel> response = new ApiResponse<SalaryTransactionModel>
                {
                    StatusCode = (int)HttpStatusCode.OK,
                };

                foreach (JToken item in array)
                {
                    response.ElementList.Add(item.ToObject<SalaryTransactionModel>());
                }

                return response;
            }
        }

        /// <summary>
        /// Updates a list of salary transactions for employee
        /// </summary>
        /// <param name="companyNumber"></param>
        /// <param name="employeeNumber">Employee number</param>
        /// <param name="salaryTransactionList"></param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> UpdateSalaryTransactionForEmployee(int companyNumber, int employeeNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var body = new { elementList = salaryTransactionList };

            // PATCH on the per-employee path; the response is parsed exactly as in
            // CreateSalaryTransactionForEmployee.
            HttpWebResponse webResponse = ApiCommunicator.PATCH($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction", body);
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }

            using (Stream dataStream = webResponse.GetResponseStream())
            {
                StreamReader reader = new StreamReader(dataStream);
                string jsonString = reader.ReadToEnd();

                // The parsed array is expected to hold the updated transactions as the server
                // returns them.
                JArray array = JArray.Parse(jsonString);

                ApiResponse<SalaryTransactionModel> response = new ApiResponse<SalaryTransactionModel>
                {
                    StatusCode = (int)HttpStatusCode.OK,
                };

                foreach (JToken item in array)
                {
                    response.ElementList.Add(item.ToObject<SalaryTransactionModel>());
                }

                return response;
            }
        }

        /// <summary>
        /// Updates a list of salary transactions for given employees
        /// </summary>
        /// <param name="companyNumber"></param>
        /// <param name="salaryTransactionList"></param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> UpdateSalaryTransactionForMultipleEmployee(int companyNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            var body = new { elementList = salaryTransactionList };

            // PATCH on "company/{companyNumber}/salarytransaction/list", the update counterpart of
            // the multi-employee create route.
            HttpWebResponse webResponse = ApiCommunicator.PATCH($"company/{companyNumber}/salarytransaction/list", body);
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }

            using (Stream dataStream = webResponse.GetResponseStream())
            {
                StreamReader reader = new StreamReader(dataStream);
                string jsonString = reader.ReadToEnd();

                // A body that is not a JSON array makes JArray.Parse throw out of this method, as
                // in the other list routes.
                JArray array = JArray.Parse(jsonString);

                ApiResponse<SalaryTransactionModel> response = new ApiResponse<SalaryTransactionModel>
                {
                    StatusCode = (int)HttpStatusCode.OK,
                };

                foreach (JToken item in array)
                {
                    response.ElementList.Add(item.ToObject<SalaryTransactionModel>());
                }

                return response;
            }
        }

        /// <summary>
        /// Deletes a list of salary transactions for given employee
        /// </summary>
        /// <param name="companyNumber"></param>
        /// <param name="employeeNumber"></param>
        /// <param name="salaryTransactionIdList"></param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> DeleteSalaryTransactionForEmployee(int companyNumber, int employeeNumber, List<int> salaryTransactionIdList)
        {
            // Unlike the other write methods this one sends plain integer IDs, so IDs 4 and 9 go
            // out as an elementList holding 4 and 9 rather than full models.
            var body = new { elementList = salaryTransactionIdList };

            // The ID list travels as a DELETE request body; how that body is encoded and attached
            // is decided inside ApiCommunicator.DELETE.
            HttpWebResponse webResponse = ApiCommunicator.DELETE($"company/{companyNumber}/employee/{employeeNumber}/salarytransaction", body);
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }

            // The response body is read and discarded; only the 200 status is passed back.
            using (Stream dataStream = webResponse.GetResponseStream())
            {
                StreamReader reader = new StreamReader(dataStream);
                string jsonString = reader.ReadToEnd();
            }

            return new ApiResponse<SalaryTransactionModel> { StatusCode = (int)HttpStatusCode.OK };
        }

        /// <summary>
        /// Deletes a list of salary transactions for given employees
        /// </summary>
        /// <param name="companyNumber"></param>
        /// <param name="salaryTransactionList"></param>
        /// <returns></returns>
        public ApiResponse<SalaryTransactionModel> DeleteSalaryTransactionForMultipleEmployee(int companyNumber, List<SalaryTransactionModel> salaryTransactionList)
        {
            // This multi-employee delete sends full SalaryTransactionModel objects, not IDs as the
            // single-employee delete does.
            var body = new { elementList = salaryTransactionList };

            // The "/list" suffix again selects the route for several employees, here with the
            // DELETE method.
            HttpWebResponse webResponse = ApiCommunicator.DELETE($"company/{companyNumber}/salarytransaction/list", body);
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                return ApiCommunicator.HandleErrorResponse<SalaryTransactionModel>(webResponse);
            }

            // As in the other delete, the body is read but not parsed, and an empty 200 response
            // follows.
            using (Stream dataStream = webResponse.GetResponseStream())
            {
                StreamReader reader = new StreamReader(dataStream);
                string jsonString = reader.ReadToEnd();
            }

            return new ApiResponse<SalaryTransactionModel> { StatusCode = (int)HttpStatusCode.OK };
        }
    }
}
