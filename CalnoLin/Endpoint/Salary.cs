using Newtonsoft.Json.Linq;
using CalnoLin.Model;
using CalnoLin.Response;
using CalnoLin.Utility;
using System;

namespace CalnoLin.Endpoint
{
    /// <summary>
    /// Salary operations for one company.
    /// </summary>
    public class Salary
    {
        /// <summary>
        /// Reset the salary of all employee from the requested employee type, this is not reversible
        /// </summary>
        /// <param name="companyNumber">Company's number</param>
        /// <param name="employeeTypeId">Employee Type ID, 1-10</param>
        /// <returns>ApiResponse</returns>
        public ApiResponse Reset(int companyNumber, int employeeTypeId)
        {
            // The empty anonymous object posts an empty JSON body "{}"; the path alone identifies
            // the reset.
            var response = ApiCommunicator.POST($"company/{companyNumber}/salary/employeetype/{employeeTypeId}/reset", new { });

            if (!response.IsSuccessStatusCode)
                return ApiCommunicator.HandleErrorResponse<object>(response);

            // The body is read but not used; success is judged only from the HTTP status.
            var tokenString = response.Content.ReadAsStringAsync().Result;

            return new ApiResponse
            {
                StatusCode = 200
            };
        }
    }
}
