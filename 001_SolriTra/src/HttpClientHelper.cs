using System;
using System.Net.Http;
using System.Text;

namespace SolriTra
{
	/// <summary>
	/// Blocking HTTP calls to the camera: a GET of a document and a POST of a JSON request, each
	/// giving the reply's text. A failed call throws.
	/// </summary>
	public static class HttpClientHelper
	{
		private const int DEFAULT_TIMEOUT = 10000;

		public static string httpGet (string url)
		{
			using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds (DEFAULT_TIMEOUT) })
				return client.GetStringAsync (url).Result;
		}

		public static string httpPost (string url, string postData)
		{
			return httpPost (url, postData, DEFAULT_TIMEOUT);
		}

		public static string httpPost (string url, string postData, int timeout)
		{
			using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds (timeout) }) {
				var response = client.PostAsync (url, new StringContent (postData, Encoding.UTF8, "application/json")).Result;
				response.EnsureSuccessStatusCode ();
				return response.Content.ReadAsStringAsync ().Result;
			}
		}
	}
}
