/*
 * Extends ApiResponse<string> with User, Company and AccessRight. The base constructors still
 * create empty lists.
 */
using BrivaTo.Model;

namespace BrivaTo.Response {
    public class LoginResponse : ApiResponse<string> {

        public UserModel User { get; set; }

        public CompanyModel Company { get; set; }

        public AccessRightModel AccessRight { get; set; }

        public LoginResponse() {
        }
    }
}
