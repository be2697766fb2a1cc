/*
 * Sends JSON requests to the payroll API and turns failed responses into lists of ApiError. Each
 * public verb method prefixes the path with DOMAIN_URL and blocks on SendRequest, which builds a
 * fresh HttpClient per call, adds the api-key header, replays the stored session cookie and then
 * saves any new session value into static state. APIKEY, DOMAIN_URL and the session are shared by
 * every caller in the process and must be set before the first request. HandleErrorResponse maps a
 * status code to errors, handing 422 bodies to two JSON parsers chosen by the body's first
 * character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalnoLin.Response;
using System.Net;
using System.Text.RegularExpressions;

namespace CalnoLin.Utility {
    internal static class ApiCommunicator {
        private enum RequestMethod { GET, POST, PUT, PATCH, DELETE };
        /// <summary>
        /// Value of the session cookie from the most recent response that carried one; null until
        /// then, and afterwards sent with every later request.
        /// </summary>
        private static string SESSION_COOKIE;

        /// <summary>
        /// Set by the CalnoLin constructor; APIKEY goes out as the api-key header, and DOMAIN_URL
        /// is joined to each relative path by plain string concatenation, so a base ending in a
        /// slash plus "employee" gives base + "employee".
        /// </summary>
        public static string APIKEY { get; set; }
        public static string DOMAIN_URL { get; set; }

        /// <summary>
        /// The empty anonymous object serializes to {}, but the GET branch of SendRequest sends
        /// only the URI, so no body goes out.
        /// </summary>
        public static HttpResponseMessage GET(string url) {
            object data = new {

            };
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.GET).Result;
        }

        public static HttpResponseMessage POST(string url, object data) {
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.POST).Result;
        }

        /// <summary>
        /// Takes no payload: the body sent is always the serialized empty object {}.
        /// </summary>
        public static HttpResponseMessage PUT(string url) {
            object data = new {

            };
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.PUT).Result;
        }

        public static HttpResponseMessage PATCH(string url, object data) {
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.PATCH).Result;
        }

        public static HttpResponseMessage DELETE(string url, object data) {
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.DELETE).Result;
        }

        /// <summary>
        /// Builds an ApiResponse&lt;T&gt; carrying the numeric status and at least one error entry
        /// in most cases; ElementList stays empty. The caller decides that the response failed,
        /// since a success status would fall to the default branch.
        /// </summary>
        public static ApiResponse<T> HandleErrorResponse<T>(HttpResponseMessage response) {
            ApiResponse<T> apiResponse = new ApiResponse<T> { StatusCode = (int)response.StatusCode };

            // These client and server errors are not read for a body; the HTTP reason phrase
            // becomes the only description.
            switch (apiResponse.StatusCode) {
                case 400:
                case 401:
                case 403:
                case 404:
                case 405:
                case 500:
                    apiResponse.ErrorList.Add(new ApiError { Description = response.ReasonPhrase });
                    break;

                case 422:
                    string responseContent = response.Content.ReadAsStringAsync().Result;
                    // A body beginning with '[' is treated as a JSON array of per-field objects;
                    // anything else, including an empty body, goes to the object parser, which
                    // returns an empty list for empty text.
                    if(responseContent.Length > 0 && responseContent[0] == '[') {
                        apiResponse.ErrorList = Process422AsArray(responseContent);
                    } else {
                        apiResponse.ErrorList = Process422AsObject(responseContent);
                    }
                    break;

                default:
                    // Any other status, such as 409 or 502, yields one error with a fixed generic
                    // description and no field.
                    apiResponse.ErrorList.Add(new ApiError { Description = "Ukendt fejl" });
                    break;
            }

            return apiResponse;
        }

        #region Error Handling
        /// <summary>
        /// Parses a validation body shaped as a JSON object. Each top-level key names a field; its
        /// value may be an array of error objects, a single error object, or an object of nested
        /// fields whose values are arrays.
        /// </summary>
        private static List<ApiError> Process422AsObject(string responseContent) {
            List<ApiError> apiErrors = new List<ApiError>();
            // An empty body yields an empty list rather than a parse exception; non-empty text
            // that is not a JSON object still throws from JObject.Parse.
            var jsonData = responseContent.Equals("") ? null : JObject.Parse(responseContent);
            if(jsonData != null) {
                // A top-level login key means a single credential error with an empty field name.
                if(jsonData["login"] != null) { // Special case for login
                    var item = new ApiError {
                        Description = (string)jsonData.SelectToken("login.OriginalErrorMessage"),
                        Field = "",
                        Validator = (string)jsonData.SelectToken("login.ValidationRule")
                    };
                    apiErrors.Add(item);
                } else {
                    foreach(var responseProperty in jsonData) {
                        if(responseProperty.Value.Type == JTokenType.Array) {
                            foreach(var child in responseProperty.Value) {
                                // Messages of the form word.number.text point at a row in a
                                // submitted list, e.g. "items.2.Name is required" gives Index 2
                                // and Description "Name is required", and the key "items.2.name"
                                // likewise reduces Field to "name". Non-matching messages keep the
                                // full text, the full key and Index -1.
                                var match = Regex.Match((string)child["OriginalErrorMessage"], @"^[a-z]+\.(\d+)\.(.*)$", RegexOptions.IgnoreCase);
                                if(match.Success) {
                                    var fieldMatch = Regex.Match(responseProperty.Key, @"^[a-z]+\.(\d+)\.(.*)$", RegexOptions.IgnoreCase);
                                    var item = new ApiError {
                                        Index = int.Parse(match.Groups[1].Value),
                                        Description = match.Groups[2].Value,
                                        Field = fieldMatch.Success ? fieldMatch.Groups[2].Value : responseProperty.Key,
                                        Validator = (string)child["ValidationRule"]
                                    };
                                    apiErrors.Add(item);
                                } else {
                                    var item = new ApiError {
                                        Description = (string)child["OriginalErrorMessage"],
                                        Field = responseProperty.Key,
                                        Validator = (string)child["ValidationRule"]
                                    };
                                    apiErrors.Add(item);
                                }
                            }
                        } else {
                            // A value that itself has OriginalErrorMessage is a single error
                            // object for this key.
                            if(responseProperty.Value["OriginalErrorMessage"] != null) {
                                var item = new ApiError {
                                    Description = (string)responseProperty.Value["OriginalErrorMessage"],
                                    Field = responseProperty.Key,
                                    Validator = (string)responseProperty.Value["ValidationRule"]
                                };
                                apiErrors.Add(item);
                            } else {
                                // Otherwise each child is either a nested field property, whose
                                // first array entry supplies the message and rule and whose name
                                // becomes Field, or an error object belonging to the outer key.
                                foreach(var child in responseProperty.Value) {
                                    var item = new ApiError();
                                    if(child.Type == JTokenType.Property) {
                                        JProperty childProperty = (JProperty)child;
                                        item.Description = (string)childProperty.Value.First()["OriginalErrorMessage"];
                                        item.Field = childProperty.Name;
                                        item.Validator = (string)childProperty.Value.First()["ValidationRule"];
                                    } else {
                                        item.Description = (string)child["OriginalErrorMessage"];
                                        item.Field = responseProperty.Key;
                                        item.Validator = (string)child["ValidationRule"];
                                    }

                                    apiErrors.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            return apiErrors;
        }

        /// <summary>
        /// Parses a validation body shaped as a JSON array of objects. Each property of each object
        /// is one field and only the first error in its value is used, so
        /// [{"email":[{"OriginalErrorMessage":"Invalid","ValidationRule":"email"}]}] yields Field
        /// email, Description Invalid, Validator email.
        /// </summary>
        private static List<ApiError> Process422AsArray(string responseContent) {
            List<ApiError> apiErrors = new List<ApiError>();
            var jsonData = JArray.Parse(responseContent);
            // Array entries that are not objects are skipped by Children<JObject>.
            var children = jsonData.Children<JObject>();

            foreach(JObject child in children) {
                foreach(JProperty prop in child.Properties()) {
                    var item = new ApiError {
                        Description = (string)prop.Value.First()["OriginalErrorMessage"],
                        Field = prop.Name,
                        Validator = (string)prop.Value.First()["ValidationRule"]
                    };
                    apiErrors.Add(item);
                }
            }
            return apiErrors;
        }
        #endregion

        /// <summary>
        /// Performs one HTTP call and returns the raw response without checking the status; mapping
        /// errors is left to HandleErrorResponse.
        /// </summary>
        private static async Task<HttpResponseMessage> SendRequest(Uri uri, object data, RequestMethod requestMethod) {
            // A new container per call, so cookies carry over between calls only through
            // SESSION_COOKIE.
            CookieContainer cookieContainer = new CookieContainer();
            HttpResponseMessage response;

            HttpClientHandler handler = new HttpClientHandler() { CookieContainer = cookieContainer };

            using(var client = new HttpClient(handler)) {
                client.DefaultRequestHeaders.Add("api-key", APIKEY);
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // The stored session is attached for the base domain so the server sees the same
                // session as the previous call, for example after a login.
                if(SESSION_COOKIE != null) {
                    cookieContainer.Add(new Uri(DOMAIN_URL), new Cookie("laravel_session", SESSION_COOKIE));
                }

                // Null properties are left out of the JSON body instead of being sent as null.
                var json = JsonConvert.SerializeObject(data, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                var bytes = Encoding.UTF8.GetBytes(json);

                using(var byteContent = new ByteArrayContent(bytes)) {
                    byteContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    switch(requestMethod) {
                        case RequestMethod.POST:
                            response = client.PostAsync(uri, byteContent).Result;
                            break;

                        case RequestMethod.PUT:
                            response = client.PutAsync(uri, byteContent).Result;
                            break;

                        case RequestMethod.PATCH:
                            // PATCH, and DELETE with a body, have no HttpClient shortcut here, so
                            // a request message is built by hand.
                            var requestPATCH = new HttpRequestMessage(new HttpMethod("PATCH"), uri) { Content = byteContent };
                            response = await client.SendAsync(requestPATCH).ConfigureAwait(false);
                            break;

                        case RequestMethod.DELETE:
                            var requestDELETE = new HttpRequestMessage(new HttpMethod("DELETE"), uri) { Content = byteContent };
                            response = await client.SendAsync(requestDELETE).ConfigureAwait(false);
                            break;

                        // GetAsync sends no content, so the serialized data is discarded for GET.
                        case RequestMethod.GET:
                        default:
                            response = client.GetAsync(uri).Result;
                            break;
                    }
                }
            }
            // The handler stores cookies the server set in the container; reading them for the
            // request URI captures a new or renewed session value and overwrites the shared one.
            foreach(Cookie cookie in cookieContainer.GetCookies(uri)) {
                if(cookie.Name.Equals("laravel_session")) {
                    SESSION_COOKIE = cookie.Value;
                }
            }

            return response;
        }
    }
}
