using BrivaTo.Endpoint;
using BrivaTo.Utility;

namespace BrivaTo {
    /// <summary>
    /// Entry point of the client. All endpoint objects share the static API key, base URL and
    /// session cookie held by ApiCommunicator.
    /// </summary>
    public class CalnoLin {

        public Authenticate Authenticate { get; }

        public Employee Employee { get; }

        public SalaryTransaction SalaryTransaction { get; }

        public Endpoint.Salary Salary { get; }

        public CalnoLin(string apiKey, string domainUrl = "https://payroll.example/api/") {
            // These are static, so creating a second CalnoLin with another key or URL changes the
            // settings for every instance already created.
            ApiCommunicator.API_KEY = apiKey;
            ApiCommunicator.DOMAIN_URL = domainUrl;

            Authenticate = new Authenticate();
            Employee = new Employee();
            SalaryTransaction = new SalaryTransaction();
            Salary = new Endpoint.Salary();
        }
    }
}
