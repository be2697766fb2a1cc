/*
 * Entry object that stores the API key and base URL in static settings shared by all instances,
 * and exposes the endpoint groups as fields.
 */
using CalnoLin.Endpoint;

namespace CalnoLin {
    public class CalnoLin {
        public Authenticate Authenticate = new Authenticate();
        public Employee Employee = new Employee();
        public SalaryTransaction SalaryTransaction = new SalaryTransaction();
        public Salary Salary = new Salary();

        public CalnoLin(string apiKey, string domainUrl = "https://api.payroll.example/api/") {
            Utility.ApiCommunicator.APIKEY = apiKey;
            Utility.ApiCommunicator.DOMAIN_URL = domainUrl;
        }
    }
}
