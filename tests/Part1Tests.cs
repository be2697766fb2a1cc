/*
 * Exercises part 1's CalnoLin.CalnoLin client against a StandIn that each test owns. xUnit builds
 * a new Part1Tests instance for every Fact, so each test gets its own StandIn, a new client and a
 * sign-in done in the constructor, and Dispose disposes that StandIn afterwards. The helpers
 * create employees, drafts and salary rows and read back all stored amounts. Each test then checks
 * both the status a call returns and the stored state that call leaves behind, including that a
 * refused batch changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CalnoLin.Model;
using Xunit;

namespace PayrollTests {
    /// <summary>
    /// One test a job of ../shared/JOBS.md through part 1's CalnoLin.CalnoLin, signed in first.
    /// </summary>
    public class Part1Tests : IDisposable {
        /// <summary>
        /// Built by a field initializer, so it exists before the constructor reads its Url to build
        /// the client; each test instance has its own.
        /// </summary>
        private readonly StandIn standIn = new StandIn();
        private readonly CalnoLin.CalnoLin client;
        private readonly int company = StandIn.Company;

        public Part1Tests() {
            client = new CalnoLin.CalnoLin(StandIn.ApiKey, standIn.Url);
            // Signs in before any test body runs; the assert makes a failed login fail the test in
            // setup instead of showing up as unrelated failures later.
            Assert.Equal(200, client.Authenticate.Login(StandIn.Login, StandIn.Password).StatusCode);
        }

        public void Dispose() {
            standIn.Dispose();
        }

        /// <summary>
        /// Sets both names because CreateEmployee answers 422 without them, as
        /// CreateEmployeesAndDrafts shows. It returns the number from the response, not one chosen
        /// here. The type defaults to 1; ResetSalaryOfEmployeeType passes 2 to get an employee the
        /// reset must not touch.
        /// </summary>
        private int NewEmployee(string firstName, string lastName, int type = 1) {
            var response = client.Employee.CreateEmployee(company, new EmployeeModel { arbejder_fornavn = firstName, arbejder_efternavn = lastName, arbejder_arbejdertype = type });
            Assert.Equal(200, response.StatusCode);
            return response.ElementList[0].arbejder_nr;
        }

        private int NewDraft(string firstName) {
            // Unlike NewEmployee, this checks no status; it sends only a first name, which
            // CreateEmployeesAndDrafts shows is enough for a draft.
            return client.Employee.CreateDraftEmployee(company, new EmployeeModel { arbejder_fornavn = firstName }).ElementList[0].arbejder_nr;
        }

        /// <summary>
        /// loebenr stays null for new rows. Updates pass a stored loebenr so the row names an
        /// existing transaction. Passing 0 as the employee relies on the per-employee call to fill
        /// it in, which CreateSalaryTransactions checks.
        /// </summary>
        private static SalaryTransactionModel Row(int employee, int loenart, float amount, int? loebenr = null) {
            return new SalaryTransactionModel { loentransaktion_arbejder = employee, loentransaktion_loenart = loenart, loentransaktion_beloeb = amount, loentransaktion_loebenr = loebenr };
        }

        /// <summary>
        /// Uses the multiple-employee call so one helper stores rows for several employees. Tests
        /// index the result in the order the rows were passed, so stored[1] is the second row
        /// given.
        /// </summary>
        private List<SalaryTransactionModel> Store(params SalaryTransactionModel[] rows) {
            var response = client.SalaryTransaction.CreateSalaryTransactionForMultipleEmployee(company, rows.ToList());
            Assert.Equal(200, response.StatusCode);
            return response.ElementList;
        }

        private IEnumerable<float?> StoredAmounts() {
            // Reads every transaction of the company, not only one employee's, so a test can prove
            // that a refused call left all stored amounts unchanged.
            return Amounts(client.SalaryTransaction.GetSalaryTransactionList(company).ElementList);
        }

        private static IEnumerable<float?> Amounts(List<SalaryTransactionModel> rows) {
            return rows.Select(row => row.loentransaktion_beloeb);
        }

        [Fact]
        public void SignIn() {
            var response = client.Authenticate.Login(StandIn.Login, StandIn.Password);
            Assert.Equal(200, response.StatusCode);
            Assert.Equal(company, response.Company.firma_nr);
            // The login answer must echo the user's login name and grant write access to salary
            // orders.
            Assert.Equal(StandIn.Login, response.User.bruger_brugernavn);
            Assert.True(response.AccessRight.Salary.Order.Write);

            // A wrong password on the already signed-in client gives 422 with exactly one error
            // whose Field is empty.
            var wrongPassword = client.Authenticate.Login(StandIn.Login, "wrong");
            Assert.Equal(422, wrongPassword.StatusCode);
            Assert.Equal("", Assert.Single(wrongPassword.ErrorList).Field);
        }

        [Fact]
        public void SignOut() {
            // The same list call succeeds before Logout and gives 401 after it, which shows that
            // Logout ends the session the client uses.
            Assert.Equal(200, client.Employee.GetEmployeeList(company).StatusCode);
            Assert.Equal(200, client.Authenticate.Logout().StatusCode);
            Assert.Equal(401, client.Employee.GetEmployeeList(company).StatusCode);
        }

        [Fact]
        public void CreateEmployeesAndDrafts() {
            var created = client.Employee.CreateEmployee(company, new EmployeeModel { arbejder_fornavn = "Anna", arbejder_efternavn = "Holm", arbejder_by = "Odense" });
            Assert.Equal(200, created.StatusCode);
            Assert.Equal(("Anna", "Odense", company), (created.ElementList[0].arbejder_fornavn, created.ElementList[0].arbejder_by, created.ElementList[0].arbejder_firma));
            Assert.NotEqual(0, created.ElementList[0].arbejder_nr);
            // A second employee must get a different number, so numbers are assigned on each
            // creation rather than fixed.
            Assert.NotEqual(created.ElementList[0].arbejder_nr, NewEmployee("Bo", "Dahl"));

            var draft = client.Employee.CreateDraftEmployee(company, new EmployeeModel { arbejder_fornavn = "Cai" });
            Assert.Equal(200, draft.StatusCode);
            Assert.True(draft.ElementList[0].arbejder_kladde);

            // An empty model fails with one error per missing name. Assert.Equal compares
            // sequences in order, so first name must come before last name.
            var noNames = client.Employee.CreateEmployee(company, new EmployeeModel());
            Assert.Equal(422, noNames.StatusCode);
            Assert.Equal(new[] { "arbejder_fornavn", "arbejder_efternavn" }, noNames.ErrorList.Select(error => error.Field));
        }

        [Fact]
        public void ReadEmployees() {
            int anna = NewEmployee("Anna", "Holm");
            int bo = NewEmployee("Bo", "Dahl");
            int draft = NewDraft("Cai");

            var one = client.Employee.GetEmployee(company, bo);
            Assert.Equal(200, one.StatusCode);
            Assert.Equal("Dahl", one.ElementList[0].arbejder_efternavn);
            // The plain list holds only the non-drafts in creation order, and the draft list holds
            // only the draft. These exact sequences rely on no other employees existing for the
            // company in this test.
            Assert.Equal(new[] { anna, bo }, client.Employee.GetEmployeeList(company).ElementList.Select(e => e.arbejder_nr));
            Assert.Equal(new[] { draft }, client.Employee.GetDraftEmployeeList(company).ElementList.Select(e => e.arbejder_nr));

            var unknown = client.Employee.GetEmployee(company, 999);
            Assert.Equal(404, unknown.StatusCode);
            // An unknown number gives 404, with a single error whose Description is "Not Found".
            Assert.Equal("Not Found", Assert.Single(unknown.ErrorList).Description);
        }

        [Fact]
        public void UpdateEmployeeAndDraft() {
            int anna = NewEmployee("Anna", "Holm");
            // The model sets only arbejder_by, yet the first name from creation must survive, so
            // the update merges into the stored employee rather than replacing it.
            var updated = client.Employee.UpdateEmployee(company, anna, new EmployeeModel { arbejder_by = "Vejle" });
            Assert.Equal(200, updated.StatusCode);
            Assert.Equal(("Anna", "Vejle", anna), (updated.ElementList[0].arbejder_fornavn, updated.ElementList[0].arbejder_by, updated.ElementList[0].arbejder_nr));

            int draft = NewDraft("Cai");
            // A draft is updated through its own call; the first name from NewDraft must remain
            // next to the added last name.
            var updatedDraft = client.Employee.UpdateDraftEmployee(company, draft, new EmployeeModel { arbejder_efternavn = "Lund" });
            Assert.Equal(200, updatedDraft.StatusCode);
            Assert.Equal(("Cai", "Lund"), (updatedDraft.ElementList[0].arbejder_fornavn, updatedDraft.ElementList[0].arbejder_efternavn));

            // Employee 999 does not exist, so the update gives 404.
            Assert.Equal(404, client.Employee.UpdateEmployee(company, 999, new EmployeeModel { arbejder_by = "Vejle" }).StatusCode);

            // A PATCH called on a UI-like thread, whose context can't run work while it waits.
            int status = 0;
            // BlockedContext drops every posted callback. If UpdateEmployee blocked on an async
            // call that resumed on the captured context, its continuation would never run and this
            // thread would hang. The 10-second Join turns such a hang into a failed assert, and
            // IsBackground keeps a stuck thread from holding the test process open.
            var uiThread = new Thread(() => {
                SynchronizationContext.SetSynchronizationContext(new BlockedContext());
                status = client.Employee.UpdateEmployee(company, anna, new EmployeeModel { arbejder_by = "Kolding" }).StatusCode;
            }) { IsBackground = true };
            uiThread.Start();
            Assert.True(uiThread.Join(TimeSpan.FromSeconds(10)));
            Assert.Equal(200, status);
        }

        /// <summary>
        /// Post does nothing, so any work queued to this context is lost. Send is inherited from
        /// SynchronizationContext, which runs the callback directly on the calling thread.
        /// </summary>
        private class BlockedContext : SynchronizationContext {
            public override void Post(SendOrPostCallback d, object state) { }
        }

        [Fact]
        public void UpdateEmployeeList() {
            int anna = NewEmployee("Anna", "Holm");
            int bo = NewEmployee("Bo", "Dahl");
            var both = client.Employee.UpdateEmployeeList(company, new List<EmployeeModel> {
                new EmployeeModel { arbejder_nr = anna, arbejder_by = "Vejle" },
                new EmployeeModel { arbejder_nr = bo, arbejder_by = "Skive" }
            });
            Assert.Equal(200, both.StatusCode);
            // Re-reads bo to prove the list update was applied, not only answered with 200.
            Assert.Equal("Skive", client.Employee.GetEmployee(company, bo).ElementList[0].arbejder_by);

            var oneUnknown = client.Employee.UpdateEmployeeList(company, new List<EmployeeModel> {
                new EmployeeModel { arbejder_nr = anna, arbejder_by = "Horsens" },
                new EmployeeModel { arbejder_nr = 999, arbejder_by = "Skive" }
            });
            // One unknown number next to a known one gives 207 rather than 422. The single error's
            // Index is 1, the position of the 999 row in the list sent.
            Assert.Equal(207, oneUnknown.StatusCode);
            Assert.Equal(1, Assert.Single(oneUnknown.ErrorList).Index);
        }

        [Fact]
        public void ReadSalaryTransactions() {
            int anna = NewEmployee("Anna", "Holm");
            int bo = NewEmployee("Bo", "Dahl");
            // stored[1] is anna's row with loenart 20 and amount 200.
            var stored = Store(Row(anna, 10, 100), Row(anna, 20, 200), Row(bo, 10, 300));

            // A single transaction is addressed by employee, loenart and loebenr together; anna,
            // 20 and stored[1]'s loebenr select the 200 row.
            var one = client.SalaryTransaction.GetSalaryTransaction(company, anna, 20, stored[1].loentransaktion_loebenr.Value);
            Assert.Equal(200, one.StatusCode);
            Assert.Equal(new float?[] { 200 }, Amounts(one.ElementList));
            // The company list holds all three amounts in store order, while the per-employee list
            // below drops bo's 300.
            Assert.Equal(new float?[] { 100, 200, 300 }, StoredAmounts());
            Assert.Equal(new float?[] { 100, 200 }, Amounts(client.SalaryTransaction.GetSalaryTransactionListForEmployee(company, anna).ElementList));

            // No row has loebenr 999, so this gives 404.
            Assert.Equal(404, client.SalaryTransaction.GetSalaryTransaction(company, anna, 10, 999).StatusCode);
        }

        [Fact]
        public void ValidateSalaryTransactions() {
            int anna = NewEmployee("Anna", "Holm");
            var valid = client.SalaryTransaction.ValidateSalaryTransactionList(company, new List<SalaryTransactionModel> { Row(anna, 10, 100), Row(anna, 20, 200) });
            Assert.Equal(200, valid.StatusCode);
            // Validation stores nothing: after the 200, the company list is still empty.
            Assert.Empty(StoredAmounts());

            var badRow = client.SalaryTransaction.ValidateSalaryTransactionList(company, new List<SalaryTransactionModel> { Row(anna, 10, 100), Row(anna, 0, 200) });
            // Only the second row has loenart 0, so there is exactly one error, at Index 1 for
            // loentransaktion_loenart; the valid first row adds none.
            Assert.Equal(422, badRow.StatusCode);
            var error = Assert.Single(badRow.ErrorList);
            Assert.Equal((1, "loentransaktion_loenart"), (error.Index, error.Field));
        }

        [Fact]
        public void CreateSalaryTransactions() {
            int anna = NewEmployee("Anna", "Holm");
            int bo = NewEmployee("Bo", "Dahl");
            var forAnna = client.SalaryTransaction.CreateSalaryTransactionForEmployee(company, anna, new List<SalaryTransactionModel> { Row(0, 10, 100), Row(0, 20, 200) });
            Assert.Equal(200, forAnna.StatusCode);
            // The rows were sent with employee 0, and each must come back with anna and the
            // company filled in.
            Assert.All(forAnna.ElementList, row => Assert.Equal((company, anna), (row.loentransaktion_firma, row.loentransaktion_arbejder)));
            var forBoth = client.SalaryTransaction.CreateSalaryTransactionForMultipleEmployee(company, new List<SalaryTransactionModel> { Row(anna, 30, 300), Row(bo, 10, 400) });
            Assert.Equal(200, forBoth.StatusCode);
            // Collects the four loebenr values from two separate calls and requires them all to
            // differ, so numbering carries on between calls instead of restarting.
            Assert.Equal(4, forAnna.ElementList.Concat(forBoth.ElementList).Select(row => row.loentransaktion_loebenr).Distinct().Count());
            Assert.Equal(new float?[] { 100, 200, 300, 400 }, StoredAmounts());

            // Employee 999 does not exist, so the whole batch is refused with one error at index
            // 1. The unchanged amounts show that bo's valid 500 row was not stored either.
            var badRow = client.SalaryTransaction.CreateSalaryTransactionForMultipleEmployee(company, new List<SalaryTransactionModel> { Row(bo, 20, 500), Row(999, 10, 600) });
            Assert.Equal(422, badRow.StatusCode);
            var error = Assert.Single(badRow.ErrorList);
            Assert.Equal((1, "loentransaktion_arbejder"), (error.Index, error.Field));
            Assert.Equal(new float?[] { 100, 200, 300, 400 }, StoredAmounts());
        }

        [Fact]
        public void UpdateSalaryTransactions() {
            int anna = NewEmployee("Anna", "Holm");
            int bo = NewEmployee("Bo", "Dahl");
            var stored = Store(Row(anna, 10, 100), Row(anna, 20, 200), Row(bo, 10, 300));

            var forAnna = client.SalaryTransaction.UpdateSalaryTransactionForEmployee(company, anna, new List<SalaryTransactionModel> {
                Row(anna, 10, 110, stored[0].loentransaktion_loebenr), Row(anna, 20, 220, stored[1].loentransaktion_loebenr)
            });
            Assert.Equal(200, forAnna.StatusCode);
            // The two rows are matched by employee, loenart and stored loebenr, and the response
            // carries the new amounts in the order sent.
            Assert.Equal(new float?[] { 110, 220 }, Amounts(forAnna.ElementList));

            var forBoth = client.SalaryTransaction.UpdateSalaryTransactionForMultipleEmployee(company, new List<SalaryTransactionModel> {
                new SalaryTransactionModel { loentransaktion_arbejder = anna, loentransaktion_loenart = 10, loentransaktion_loebenr = stored[0].loentransaktion_loebenr, loentransaktion_tekst = "Bonus" },
                Row(bo, 10, 330, stored[2].loentransaktion_loebenr)
            });
            Assert.Equal(200, forBoth.StatusCode);
            // The first row sends no amount, yet it must still show the 110 set just before.
            // Fields missing from a row are left as stored, while the text changes to "Bonus" and
            // the company is filled in.
            Assert.Equal(("Bonus", 110f, company), (forBoth.ElementList[0].loentransaktion_tekst, forBoth.ElementList[0].loentransaktion_beloeb.Value, forBoth.ElementList[0].loentransaktion_firma));
            Assert.Equal(new float?[] { 110, 220, 330 }, StoredAmounts());

            var unknownRow = client.SalaryTransaction.UpdateSalaryTransactionForMultipleEmployee(company, new List<SalaryTransactionModel> { Row(bo, 10, 1, stored[2].loentransaktion_loebenr), Row(anna, 10, 1, 999) });
            // One unknown loebenr (999) makes the whole batch fail with 422, so bo's row in the
            // same batch keeps 330 instead of becoming 1.
            Assert.Equal(422, unknownRow.StatusCode);
            Assert.Equal(new float?[] { 110, 220, 330 }, StoredAmounts());
        }

        [Fact]
        public void DeleteSalaryTransactions() {
            int anna = NewEmployee("Anna", "Holm");
            int bo = NewEmployee("Bo", "Dahl");
            var stored = Store(Row(anna, 10, 100), Row(anna, 20, 200), Row(bo, 10, 300), Row(bo, 20, 400));

            // The per-employee delete takes only loebenr numbers, while the multiple-employee
            // delete below takes whole rows as Store returned them.
            var annasNumbers = new List<int> { stored[0].loentransaktion_loebenr.Value, stored[1].loentransaktion_loebenr.Value };
            Assert.Equal(200, client.SalaryTransaction.DeleteSalaryTransactionForEmployee(company, anna, annasNumbers).StatusCode);
            Assert.Equal(new float?[] { 300, 400 }, StoredAmounts());
            Assert.Equal(200, client.SalaryTransaction.DeleteSalaryTransactionForMultipleEmployee(company, new List<SalaryTransactionModel> { stored[2], stored[3] }).StatusCode);
            Assert.Empty(StoredAmounts());

            // Repeating both deletes after the rows are gone gives 422, so deleting a transaction
            // that no longer exists is an error, not a no-op.
            Assert.Equal(422, client.SalaryTransaction.DeleteSalaryTransactionForEmployee(company, anna, annasNumbers).StatusCode);
            Assert.Equal(422, client.SalaryTransaction.DeleteSalaryTransactionForMultipleEmployee(company, new List<SalaryTransactionModel> { stored[2] }).StatusCode);
        }

        [Fact]
        public void ResetSalaryOfEmployeeType() {
            int anna = NewEmployee("Anna", "Holm", 1);
            int bo = NewEmployee("Bo", "Dahl", 2);
            // Anna is type 1 and Bo type 2, so resetting type 1 must remove only Anna's two rows
            // and leave Bo's 300.
            Store(Row(anna, 10, 100), Row(anna, 20, 200), Row(bo, 10, 300));

            Assert.Equal(200, client.Salary.Reset(company, 1).StatusCode);
            Assert.Equal(new float?[] { 300 }, StoredAmounts());

            // Type 11 is refused with 422, and nothing is removed.
            Assert.Equal(422, client.Salary.Reset(company, 11).StatusCode);
            Assert.Equal(new float?[] { 300 }, StoredAmounts());
        }
    }
}
