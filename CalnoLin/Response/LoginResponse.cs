/*
 * Login result extending the string-element response with the signed-in user, company and access
 * rights.
 */
using CalnoLin.Model;

namespace CalnoLin.Response {
    public class LoginResponse : ApiResponse<string> {
        public UserModel User { get; set; }
        public CompanyModel Company { get; set; }
        public AccessRightModel AccessRight { get; set; }
    }
}
