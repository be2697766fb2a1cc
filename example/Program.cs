// Example of a caller: part 1 signs in, creates an employee and adds two salary transactions for
// them; part 2 signs in, lists that employee's salary transactions and signs out.
// Arguments: the service's base URL, API key, login and password.
using System;
using System.Collections.Generic;

// With fewer than four arguments this line throws IndexOutOfRangeException before any request is
// sent.
string domainUrl = args[0], apiKey = args[1], login = args[2], password = args[3];

var part1 = new CalnoLin.CalnoLin(apiKey, domainUrl);
var signIn = part1.Authenticate.Login(login, password);
Report("Part 1 Authenticate.Login", signIn);
// Stops on a failed sign-in, because the company number read below comes from the login answer;
// Report has already printed the errors by then.
if (signIn.StatusCode != 200) return;
int company = signIn.Company.firma_nr;
Console.WriteLine($"  company {company}: {signIn.Company.firma_navn}, user {signIn.User.bruger_navn}");

var created = part1.Employee.CreateEmployee(company, new CalnoLin.Model.EmployeeModel { arbejder_fornavn = "Karen", arbejder_efternavn = "Sørensen", arbejder_arbejdertype = 1 });
Report("Part 1 Employee.CreateEmployee", created);
if (created.StatusCode != 200) return;
// The created employee comes back as the first element; its arbejder_nr keys the transactions
// below and the listing in part 2.
var employee = created.ElementList[0];
Console.WriteLine($"  employee {employee.arbejder_nr}: {employee.arbejder_fornavn} {employee.arbejder_efternavn}");

var added = part1.SalaryTransaction.CreateSalaryTransactionForEmployee(company, employee.arbejder_nr, new List<CalnoLin.Model.SalaryTransactionModel> {
    new CalnoLin.Model.SalaryTransactionModel { loentransaktion_loenart = 1, loentransaktion_beloeb = 32000, loentransaktion_tekst = "Månedsløn" },
    new CalnoLin.Model.SalaryTransactionModel { loentransaktion_loenart = 2, loentransaktion_beloeb = 1500, loentransaktion_tekst = "Bonus" }
});
Report("Part 1 SalaryTransaction.CreateSalaryTransactionForEmployee", added);
foreach (var row in added.ElementList)
    Console.WriteLine($"  transaction {row.loentransaktion_loebenr}: loenart {row.loentransaktion_loenart}, {row.loentransaktion_tekst}, amount {row.loentransaktion_beloeb}");

// A second client, of BrivaTo.CalnoLin, that signs in on its own and takes only the company and
// employee numbers from part 1.
var part2 = new BrivaTo.CalnoLin(apiKey, domainUrl);
Report("Part 2 Authenticate.Login", part2.Authenticate.Login(login, password));
var listed = part2.SalaryTransaction.GetSalaryTransactionListForEmployee(company, employee.arbejder_nr);
Report("Part 2 SalaryTransaction.GetSalaryTransactionListForEmployee", listed);
foreach (var row in listed.ElementList)
    Console.WriteLine($"  transaction {row.loentransaktion_loebenr}: loenart {row.loentransaktion_loenart}, {row.loentransaktion_tekst}, amount {row.loentransaktion_beloeb}");
Report("Part 2 Authenticate.Logout", part2.Authenticate.Logout());

// Takes the response as dynamic, so one method prints StatusCode and every ErrorList entry for any
// response type from either client. A missing member only fails at run time, with
// RuntimeBinderException.
static void Report(string call, dynamic response)
{
    Console.WriteLine($"{call}: {response.StatusCode}");
    foreach (var error in response.ErrorList)
        Console.WriteLine($"  {error.Field}: {error.Description}");
}
