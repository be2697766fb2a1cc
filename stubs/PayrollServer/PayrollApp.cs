// Stand-in for the payroll service: an in-memory replacement of the REST API routes that the
// library calls. Its data lives only as long as the app runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PayrollServer {
    public static class PayrollApp {
        private class CompanyData {
            public List<JObject> Employees = new List<JObject>();
            public List<JObject> Transactions = new List<JObject>();
            public int LastLoebenr;
        }

        /// <summary>
        /// Builds the app with its routes under /api/; seed.json beside the assembly gives the API
        /// key, the login and what a login answers.
        /// </summary>
        public static WebApplication Build(string[] args) {
            var app = WebApplication.CreateBuilder(args).Build();
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            var sessions = new HashSet<string>();
            var companies = new Dictionary<int, CompanyData>();
            var gate = new object();

            IResult With(int c, Func<CompanyData, IResult> work) {
                lock(gate) {
                    if(!companies.TryGetValue(c, out var data)) {
                        companies[c] = data = new CompanyData();
                    }
                    return work(data);
                }
            }

            app.Use(async (context, next) => {
                var headers = context.Request.Headers;
                string key = headers["api-key"].FirstOrDefault() ?? headers["api_key"].FirstOrDefault();
                bool allowed = key == (string)seed["apiKey"];
                if(allowed && context.Request.Path.StartsWithSegments("/api/company")) {
                    string session = context.Request.Cookies["laravel_session"];
                    lock(gate) {
                        allowed = session != null && sessions.Contains(session);
                    }
                }
                if(!allowed) {
                    context.Response.StatusCode = 401;
                    return;
                }
                await next();
            });

            app.MapPost("/api/authenticate/login", async (HttpContext context) => {
                var body = await ReadBody(context.Request);
                if((string)body["login"] != (string)seed["login"] || (string)body["password"] != (string)seed["password"]) {
                    return Json(new JObject { ["login"] = Rule("login or password is wrong", "credentials") }, 422);
                }
                string session = Guid.NewGuid().ToString("N");
                lock(gate) {
                    sessions.Add(session);
                }
                context.Response.Cookies.Append("laravel_session", session, new CookieOptions { Path = "/" });
                return Json(new JObject { ["company"] = seed["company"], ["user"] = seed["user"], ["access"] = seed["access"] });
            });

            app.MapGet("/api/authenticate/logout", (HttpContext context) => {
                lock(gate) {
                    sessions.Remove(context.Request.Cookies["laravel_session"] ?? "");
                }
                return Json(new JObject());
            });

            var company = app.MapGroup("/api/company/{c:int}");

            company.MapGet("/employee", (int c) => With(c, data => Json(new JArray(data.Employees.Where(e => !IsDraft(e))))));

            company.MapGet("/employee/drafts", (int c) => With(c, data => Json(new JArray(data.Employees.Where(IsDraft)))));

            company.MapGet("/employee/{e:int}", (int c, int e) => With(c, data => Found(FindEmployee(data, e, false))));

            company.MapPost("/employee", async (int c, HttpRequest request) => {
                var employee = (JObject)await ReadBody(request);
                var errors = new JObject();
                foreach(var field in new[] { "arbejder_fornavn", "arbejder_efternavn" }) {
                    if(string.IsNullOrWhiteSpace((string)employee[field])) {
                        errors[field] = new JArray(Rule(field + " is required", "required"));
                    }
                }
                if(errors.HasValues) {
                    return Json(errors, 422);
                }
                return With(c, data => AddEmployee(data, c, employee, false));
            });

            company.MapPost("/employee/draft", async (int c, HttpRequest request) => {
                var employee = (JObject)await ReadBody(request);
                return With(c, data => AddEmployee(data, c, employee, true));
            });

            company.MapPatch("/employee/{e:int}", async (int c, int e, HttpRequest request) => {
                var changes = (JObject)await ReadBody(request);
                return With(c, data => MergeEmployee(FindEmployee(data, e, false), changes, c, e));
            });

            company.MapPatch("/employee/{e:int}/draft", async (int c, int e, HttpRequest request) => {
                var changes = (JObject)await ReadBody(request);
                return With(c, data => MergeEmployee(FindEmployee(data, e, true), changes, c, e));
            });

            company.MapGet("/salarytransaction", (int c) => With(c, data => Json(new JArray(data.Transactions))));

            company.MapGet("/employee/{e:int}/salarytransaction", (int c, int e) =>
                With(c, data => Json(new JArray(data.Transactions.Where(t => Int(t, "loentransaktion_arbejder") == e)))));

            company.MapGet("/employee/{e:int}/salarytransaction/{loenart:int}/{loebenr:int}", (int c, int e, int loenart, int loebenr) =>
                With(c, data => Found(FindTransaction(data, e, loenart, loebenr))));

            company.MapPost("/salarytransaction/validation", async (int c, HttpRequest request) => {
                var rows = Rows(await ReadBody(request));
                return With(c, data => {
                    var errors = CheckRows(data, rows);
                    return errors.HasValues ? Json(errors, 422) : Json(new JObject());
                });
            });

            company.MapPost("/employee/{e:int}/salarytransaction", async (int c, int e, HttpRequest request) => {
                var rows = ForEmployee(Rows(await ReadBody(request)), e);
                return With(c, data => StoreRows(data, c, rows));
            });

            company.MapPost("/salarytransaction/list", async (int c, HttpRequest request) => {
                var rows = Rows(await ReadBody(request));
                return With(c, data => StoreRows(data, c, rows));
            });

            company.MapPatch("/employee/{e:int}/salarytransaction", async (int c, int e, HttpRequest request) => {
                var rows = ForEmployee(Rows(await ReadBody(request)), e);
                return With(c, data => UpdateRows(data, c, rows));
            });

            company.MapPatch("/salarytransaction/list", async (int c, HttpRequest request) => {
                var rows = Rows(await ReadBody(request));
                return With(c, data => UpdateRows(data, c, rows));
            });

            company.MapDelete("/employee/{e:int}/salarytransaction", async (int c, int e, HttpRequest request) => {
                var numbers = Rows(await ReadBody(request));
                return With(c, data => RemoveRows(data, numbers, n =>
                    data.Transactions.FirstOrDefault(t => Int(t, "loentransaktion_arbejder") == e && Int(t, "loentransaktion_loebenr") == (int)n)));
            });

            company.MapDelete("/salarytransaction/list", async (int c, HttpRequest request) => {
                var rows = Rows(await ReadBody(request));
                return With(c, data => RemoveRows(data, rows, row => FindTransaction(data, row)));
            });

            company.MapPost("/salary/employeetype/{t:int}/reset", (int c, int t) => {
                if(t < 1 || t > 10) {
                    return Json(new JObject { ["employeetype"] = new JArray(Rule("employeetype must be between 1 and 10", "between:1,10")) }, 422);
                }
                return With(c, data => {
                    var numbers = data.Employees.Where(e => (int?)e["arbejder_arbejdertype"] == t).Select(e => Int(e, "arbejder_nr")).ToList();
                    data.Transactions.RemoveAll(row => numbers.Contains(Int(row, "loentransaktion_arbejder")));
                    return Json(new JObject());
                });
            });

            return app;
        }

        private static IResult AddEmployee(CompanyData data, int c, JObject employee, bool draft) {
            if(Int(employee, "arbejder_nr") == 0) {
                employee["arbejder_nr"] = data.Employees.Select(e => Int(e, "arbejder_nr")).DefaultIfEmpty().Max() + 1;
            }
            employee["arbejder_firma"] = c;
            employee["arbejder_kladde"] = draft;
            data.Employees.Add(employee);
            return Json(employee);
        }

        private static IResult MergeEmployee(JObject employee, JObject changes, int c, int e) {
            if(employee == null) {
                return Results.NotFound();
            }
            employee.Merge(changes);
            employee["arbejder_firma"] = c;
            employee["arbejder_nr"] = e;
            return Json(employee);
        }

        /// <summary>
        /// A row needs an employee of the company that is not a draft, and a loenart above 0.
        /// </summary>
        private static JObject CheckRows(CompanyData data, JArray rows) {
            var errors = new JObject();
            for(int i = 0; i < rows.Count; i++) {
                if(FindEmployee(data, Int(rows[i], "loentransaktion_arbejder"), false) == null) {
                    AddRowError(errors, i, "loentransaktion_arbejder", "is not an employee of the company", "exists");
                }
                if(Int(rows[i], "loentransaktion_loenart") <= 0) {
                    AddRowError(errors, i, "loentransaktion_loenart", "is not above 0", "min:1");
                }
            }
            return errors;
        }

        private static IResult StoreRows(CompanyData data, int c, JArray rows) {
            var errors = CheckRows(data, rows);
            if(errors.HasValues) {
                return Json(errors, 422);
            }
            foreach(JObject row in rows) {
                row["loentransaktion_firma"] = c;
                row["loentransaktion_loebenr"] = ++data.LastLoebenr;
                data.Transactions.Add(row);
            }
            return Json(rows);
        }

        private static IResult UpdateRows(CompanyData data, int c, JArray rows) {
            var errors = new JObject();
            var stored = FindRows(rows, row => FindTransaction(data, row), errors);
            if(errors.HasValues) {
                return Json(errors, 422);
            }
            for(int i = 0; i < rows.Count; i++) {
                stored[i].Merge(rows[i]);
                stored[i]["loentransaktion_firma"] = c;
            }
            return Json(new JArray(stored));
        }

        private static IResult RemoveRows(CompanyData data, JArray rows, Func<JToken, JObject> find) {
            var errors = new JObject();
            var stored = FindRows(rows, find, errors);
            if(errors.HasValues) {
                return Json(errors, 422);
            }
            data.Transactions.RemoveAll(stored.Contains);
            return Json(new JObject());
        }

        /// <summary>
        /// Finds the stored transaction of each row, and adds an error for each row that names none.
        /// </summary>
        private static List<JObject> FindRows(JArray rows, Func<JToken, JObject> find, JObject errors) {
            var stored = rows.Select(find).ToList();
            for(int i = 0; i < stored.Count; i++) {
                if(stored[i] == null) {
                    AddRowError(errors, i, "loentransaktion_loebenr", "is not a stored salary transaction", "exists");
                }
            }
            return stored;
        }

        private static JObject FindEmployee(CompanyData data, int number, bool draft) {
            return data.Employees.FirstOrDefault(e => Int(e, "arbejder_nr") == number && IsDraft(e) == draft);
        }

        private static JObject FindTransaction(CompanyData data, JToken row) {
            return FindTransaction(data, Int(row, "loentransaktion_arbejder"), Int(row, "loentransaktion_loenart"), Int(row, "loentransaktion_loebenr"));
        }

        private static JObject FindTransaction(CompanyData data, int employee, int loenart, int loebenr) {
            return data.Transactions.FirstOrDefault(t => Int(t, "loentransaktion_arbejder") == employee
                && Int(t, "loentransaktion_loenart") == loenart && Int(t, "loentransaktion_loebenr") == loebenr);
        }

        private static JArray ForEmployee(JArray rows, int e) {
            foreach(var row in rows) {
                row["loentransaktion_arbejder"] = e;
            }
            return rows;
        }

        private static bool IsDraft(JObject employee) {
            return (bool?)employee["arbejder_kladde"] == true;
        }

        private static int Int(JToken token, string field) {
            return (int?)token[field] ?? 0;
        }

        private static JArray Rows(JToken body) {
            return body["elementList"] as JArray ?? new JArray();
        }

        private static async Task<JToken> ReadBody(HttpRequest request) {
            return JToken.Parse(await new StreamReader(request.Body, Encoding.UTF8).ReadToEndAsync());
        }

        private static void AddRowError(JObject errors, int index, string field, string text, string rule) {
            string key = $"elementList.{index}.{field}";
            errors[key] = new JArray(Rule($"{key} {text}", rule));
        }

        private static JObject Rule(string message, string rule) {
            return new JObject { ["OriginalErrorMessage"] = message, ["ValidationRule"] = rule };
        }

        private static IResult Found(JObject record) {
            return record == null ? Results.NotFound() : Json(record);
        }

        private static IResult Json(JToken body, int status = 200) {
            return Results.Content(body.ToString(Formatting.None), "application/json", Encoding.UTF8, status);
        }
    }
}
