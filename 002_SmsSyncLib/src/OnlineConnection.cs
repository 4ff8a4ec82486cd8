using System.IO;
using System.Net;
using System.Text;
using SmsSyncLib.Configuration;

namespace SmsSyncLib
{
    /// <summary>
    /// Talks to the online storage server whose URL the program's configuration names under
    /// "OnlineStorageUrl" in appSettings.
    /// </summary>
    public static class OnlineConnection
    {
        /// <summary>
        /// Posts the form-encoded body in one request and returns the reply body text.
        /// </summary>
        public static string HttpPost(string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["OnlineStorageUrl"]);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] data = Encoding.UTF8.GetBytes(body);
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
