/*
 * Sends JSON HTTP requests to the configured API and turns error responses into lists of ApiError.
 * Each verb helper prepends DOMAIN_URL to a relative path and passes the result to SendRequest.
 * SendRequest serializes the payload, adds the api_key header and any stored laravel_session
 * cookie, and returns the raw HttpWebResponse, even for error statuses. API_KEY, DOMAIN_URL and
 * SESSION_COOKIE are static, so the whole process shares them. DOMAIN_URL must be set before the
 * first call. HandleErrorResponse maps a response's status code to ApiError entries and parses 422
 * bodies in either array or object form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrivaTo.Response;

namespace BrivaTo.Utility {
    public class ApiCommunicator {

        /// <summary>
        /// Stays null until a successful response carries a laravel_session cookie. It is then
        /// overwritten by each later one and sent with every following request.
        /// </summary>
        private static string SESSION_COOKIE;

        public static string API_KEY { get; set; }
        public static string DOMAIN_URL { get; set; }

        public ApiCommunicator() {
        }

        public static HttpWebResponse GET(string url) {
            // The empty object serializes to "{}", but SendRequest writes no body for GET, so this
            // value is never sent.
            var data = new { };
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.GET);
        }

        public static HttpWebResponse POST(string url, dynamic data) {
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.POST);
        }

        public static HttpWebResponse PUT(string url) {
            // Unlike GET, PUT writes its body, so this empty object goes out as the literal body
            // "{}".
            var data = new { };
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.PUT);
        }

        public static HttpWebResponse PATCH(string url, dynamic data) {
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.PATCH);
        }

        public static HttpWebResponse DELETE(string url, dynamic data) {
            return SendRequest(new Uri(DOMAIN_URL + url), data, RequestMethod.DELETE);
        }


        /// <summary>
        /// The caller passes the response it got back. Only StatusCode and ErrorList are filled,
        /// and ElementList stays empty. A null response, which SendRequest returns when no HTTP
        /// reply arrived, throws here.
        /// </summary>
        public static ApiResponse<T> HandleErrorResponse<T>(HttpWebResponse response) {

            var apiResponse = new ApiResponse<T> {
                StatusCode = (int) response.StatusCode
            };

            switch (apiResponse.StatusCode) {

                case 400:
                case 401:
                case 403:
                case 404:
                case 405:
                case 500:
                    // For these codes only the server's status text is recorded, and the body is
                    // not read.
                    apiResponse.ErrorList.Add(new ApiError {Description = response.StatusDescription});
                    break;

                case 422:
                    var responseContent = new StreamReader(response.GetResponseStream()).ReadToEnd();

                    // If the body starts with '[' it is parsed as an array. Anything else,
                    // including an empty body, goes to the object parser, which returns an empty
                    // list for "".
                    apiResponse.ErrorList = responseContent.Length > 0 && responseContent[0] == '[' ? Process422AsArray(responseContent) : Process422AsObject(responseContent);

                    break;

                default:
                    // Any status not listed, including a 2xx code, ends up here with this fixed
                    // text.
                    apiResponse.ErrorList.Add(new ApiError {Description = "Ukendt fejl"});
                    break;
            }

            return apiResponse;
        }

        /// <summary>
        /// Three body shapes are handled: a top-level "login" entry, properties holding arrays of
        /// messages, and properties holding an object that is either a single message or a set of
        /// nested fields.
        /// </summary>
        static List<ApiError> Process422AsObject(string responseContent) {

            var errorList = new List<ApiError>();

            var responseObject = responseContent.Equals("") ? null : JObject.Parse(responseContent);

            if (responseObject != null) {
                // When "login" is present, only that one error is returned and every other
                // property is ignored.
                if (responseObject["login"] != null) {
                    var apiError = new ApiError {
                        Description = (string) responseObject.SelectToken("login.OriginalErrorMessage"),
                        Field = "",
                        Validator = (string) responseObject.SelectToken("login.ValidationRule")
                    };
                    errorList.Add(apiError);
                }
                else {
                    foreach (var responseProperty in responseObject) {
                        if (responseProperty.Value.Type == JTokenType.Array) {
                            foreach (var child in responseProperty.Value) {
                                // Messages such as "lines.3.amount must be positive" match this
                                // pattern. They give Index 3 and Description "amount must be
                                // positive". A digit run beyond the Int32 range makes int.Parse
                                // throw.
                                var match = System.Text.RegularExpressions.Regex.Match((string) child["OriginalErrorMessage"], @"^[a-z]+\.(\d+)\.(.*)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                if (match.Success) {
                                    // A key shaped like "lines.3.amount" gives Field "amount". A
                                    // key that doesn't match is used whole.
                                    var fieldMatch = System.Text.RegularExpressions.Regex.Match(responseProperty.Key, @"^[a-z]+\.(\d+)\.(.*)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                    var apiError = new ApiError {
                                        Index = int.Parse(match.Groups[1].Value),
                                        Description = match.Groups[2].Value,
                                        Field = fieldMatch.Success ? fieldMatch.Groups[2].Value : responseProperty.Key,
                                        Validator = (string) child["ValidationRule"]
                                    };
                                    errorList.Add(apiError);
                                }
                                else {
                                    var apiError = new ApiError {
                                        Description = (string) child["OriginalErrorMessage"],
                                        Field = responseProperty.Key,
                                        Validator = (string) child["ValidationRule"]
                                    };
                                    errorList.Add(apiError);
                                }



                            }
                        }
                        else {
                            // The value is one message object rather than a list, so it becomes a
                            // single error for this key.
                            if (responseProperty.Value["OriginalErrorMessage"] != null) {
                                var apiError = new ApiError {
                                    Description = (string) responseProperty.Value["OriginalErrorMessage"],
                                    Field = responseProperty.Key,
                                    Validator = (string) responseProperty.Value["ValidationRule"]
                                };
                                errorList.Add(apiError);
                            }
                            else {
                                foreach (var child in responseProperty.Value) {
                                    var apiError = new ApiError();

                                    if (child.Type == JTokenType.Property) {
                                        var childProperty = (JProperty) child;

                                        // Only the first entry under each nested field is read, so
                                        // any further messages for that field are dropped.
                                        apiError.Description = (string) childProperty.Value.First()["OriginalErrorMessage"];
                                        apiError.Field = childProperty.Name;
                                        apiError.Validator = (string) childProperty.Value.First()["ValidationRule"];
                                    }
                                    else {
                                        apiError.Description = (string) child["OriginalErrorMessage"];
                                        apiError.Field = responseProperty.Key;
                                        apiError.Validator = (string) child["ValidationRule"];
                                    }
                                    errorList.Add(apiError);
                                }
                            }
                        }
                    }

                }
            }
            return errorList;
        }

        /// <summary>
        /// Elements that aren't JSON objects are skipped by Children&lt;JObject&gt;(). Every error
        /// made here keeps Index at -1.
        /// </summary>
        static List<ApiError> Process422AsArray(string responseContent) {

            var errorList = new List<ApiError>();

            var responseArray = JArray.Parse(responseContent);
            foreach (JObject o in responseArray.Children<JObject>()) {
                foreach (var childProperty in o.Properties()) {
                    var apiError = new ApiError {
                        Description = (string) childProperty.Value.First()["OriginalErrorMessage"],
                        Field = childProperty.Name,
                        Validator = (string) childProperty.Value.First()["ValidationRule"]
                    };
                    errorList.Add(apiError);
                }
            }

            return errorList;
        }

        static HttpWebResponse SendRequest(Uri uri, object data, RequestMethod requestMethod) {

            // Both ServicePointManager settings are process-wide, so each call resets them for
            // every other HttpWebRequest in the application. Assigning Tls12 alone replaces any
            // protocols set before.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Null properties are left out of the body, so a payload can't send an explicit JSON
            // null.
            var dataString = JsonConvert.SerializeObject(data, Formatting.None, new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore
            });
            // Passing false leaves out the byte-order mark, so the body starts directly with the
            // JSON text.
            var encoding = new UTF8Encoding(false);
            var dataBuffer = encoding.GetBytes(dataString);

            // A new container is made for each request. The stored cookie is tied to DOMAIN_URL's
            // host, which every request URI shares because the helpers build it from DOMAIN_URL.
            var cookieContainer = new CookieContainer();
            if(SESSION_COOKIE != null)
                cookieContainer.Add(new Uri(DOMAIN_URL), new Cookie("laravel_session", SESSION_COOKIE));

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add("api_key", API_KEY);
            httpWebRequest.CookieContainer = cookieContainer;

            switch (requestMethod) {
                case RequestMethod.GET:
                    httpWebRequest.Method = "GET";
                    break;
                case RequestMethod.POST:
                    httpWebRequest.Method = "POST";
                    break;
                case RequestMethod.PUT:
                    httpWebRequest.Method = "PUT";
                    break;
                case RequestMethod.PATCH:
                    httpWebRequest.Method = "PATCH";
                    break;
                case RequestMethod.DELETE:
                    httpWebRequest.Method = "DELETE";
                    break;
            }

            HttpWebResponse response;
            try {
   

                // HttpWebRequest refuses a request body on GET, so the body is skipped only for
                // that verb.
                if (requestMethod != RequestMethod.GET) {
                    Stream postStream = httpWebRequest.GetRequestStream();

                    postStream.Write(dataBuffer, 0, dataBuffer.Length);
                    postStream.Close();
                }
                // GetResponse throws WebException for 4xx and 5xx statuses, so the cookie loop
                // below runs only on success and error responses never update the session.
                response = (HttpWebResponse) httpWebRequest.GetResponse();

                foreach (Cookie cookie in response.Cookies) {
                    // If several cookies have this name, the last one in the collection wins.
                    if (cookie.Name.Equals("laravel_session"))
                    {
                        SESSION_COOKIE = cookie.Value;
                    }
                }

            } catch (WebException e) {
                // The error response is returned like any other. e.Response is null when no HTTP
                // reply arrived, for example after a connection failure, and exceptions other than
                // WebException propagate.
                response = (HttpWebResponse) e.Response;
            }

            return response;
        }

        /// <summary>
        /// Each member is turned into its method string by the switch in SendRequest.
        /// </summary>
        enum RequestMethod {
            GET,
            POST,
            PUT,
            PATCH,
            DELETE
        }
    }
}
