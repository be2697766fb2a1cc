/*
 * Result envelope holding a status code and error list, with the generic form adding returned
 * elements; constructors start both lists empty, never null.
 */
using System.Collections.Generic;

namespace CalnoLin.Response {
    public class ApiResponse {
        public int StatusCode { get; set; }
        public List<ApiError> ErrorList { get; set; }

        public ApiResponse() {
            ErrorList = new List<ApiError>();
        }
    }

    public class ApiResponse<T> : ApiResponse {
        public List<T> ElementList { get; set; }

        public ApiResponse() {
            ElementList = new List<T>();
        }
    }
}
