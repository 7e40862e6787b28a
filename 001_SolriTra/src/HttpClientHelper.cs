using System;
using System.Net.Http;
using System.Text;

namespace SolriTra
{
	/// <summary>
	/// Blocking HTTP calls to the camera: a GET of a document and a POST of a JSON request, each
	/// giving the reply's text. A failed call throws; a request that fails (no answer, a timeout,
	/// a GET's error status) throws the IOException that the callers catch.
	/// </summary>
	public static class HttpClientHelper
	{
		private const int DEFAULT_TIMEOUT = 10000;

		public static string httpGet (string url)
		{
			using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds (DEFAULT_TIMEOUT) })
				return Wait (client.GetStringAsync (url));
		}

		public static string httpPost (string url, string postData)
		{
			return httpPost (url, postData, DEFAULT_TIMEOUT);
		}

		public static string httpPost (string url, string postData, int timeout)
		{
			using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds (timeout) }) {
				var response = Wait (client.PostAsync (url, new StringContent (postData, Encoding.UTF8, "application/json")));
				response.EnsureSuccessStatusCode ();
				return Wait (response.Content.ReadAsStringAsync ());
			}
		}

		static T Wait<T> (System.Threading.Tasks.Task<T> task)
		{
			try { return task.Result; }
			catch (AggregateException e) { throw new System.IO.IOException (e.InnerException.Message, e.InnerException); }
		}
	}
}
