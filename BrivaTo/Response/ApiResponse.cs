/*
 * Result envelope holding StatusCode and errors, plus the returned elements for ApiResponse<T>.
 * The constructors start both lists empty rather than null.
 */
using System.Collections.Generic;

namespace BrivaTo.Response {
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
