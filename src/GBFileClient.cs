/*
 * Calls the file server over HTTP and blocks until the reply arrives. ChangeToken builds the
 * endpoint URL from Extensions.Config.FileServer. Get then turns an anonymous object into a query
 * string, sends a GET with a new HttpClient and deserializes the body with Json.NET into the
 * requested type.
 */
using GBFilesClient.Models;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;

namespace GBFilesClient
{
    /// <summary>
    /// 远程调用方法集合
    /// </summary>
    public static class GBFileClient
    {
        /// <summary>
        /// Properties whose value is null are left out. Names are used as they are and values are
        /// URL-encoded, so new { token = "a b", newToken = "c" } gives "token=a+b&amp;newToken=c".
        /// </summary>
        private static string ToQueryString(object obj)
        {
            var properties = from p in obj.GetType().GetProperties()
                             where p.GetValue(obj, null) != null
                             select p.Name + "=" + System.Web.HttpUtility.UrlEncode(p.GetValue(obj, null)?.ToString());

            return String.Join("&", properties.ToArray());
        }

        private static T Get<T>(string path, object query = null)
        {
            using (var client = new HttpClient())
            {

                // With no query object, the path is used unchanged, without a trailing "?".
                var fullpath = path + (query == null ? "" : "?" + ToQueryString(query));

                var resp = client.GetAsync(fullpath).Result;
                var json = resp.Content.ReadAsStringAsync().Result;

                return JsonConvert.DeserializeObject<T>(json);
            }
        }

        /// <summary>
        /// 修改TOKEN
        /// </summary>
        /// <param name="token"></param>
        /// <param name="newToken"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static ChangeTokenResponseModel ChangeToken(string token, string newToken)
        {
            ArgumentNullException.ThrowIfNull(token, nameof(token));
            ArgumentNullException.ThrowIfNull(newToken, nameof(newToken));
            // Config stays null until UseGBFilesClient has run, so this fails before any request
            // is sent.
            ArgumentNullException.ThrowIfNull(Extensions.Config, nameof(Extensions) + "." + nameof(Extensions.Config));

            var path = $"{Extensions.Config.FileServer}/ChangeToken";
            return Get<ChangeTokenResponseModel>(path, new { token, newToken });
        }




    }
}
