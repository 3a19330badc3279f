// Stand-in for BestHTTP (Tivadar Gyorgy): HTTP requests sent through HttpClient, answered on the engine's main loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public enum HTTPMethods
	{
		Get, Head, Post, Put, Delete, Patch
	}

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public static class HTTPManager
	{
		public static TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
		public static TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);

		static readonly Queue<Action> finished = new Queue<Action>();
		static HTTPUpdateDelegator delegator;

		/// <summary>Queues a callback for the main loop (the hidden delegator object runs it in its Update).</summary>
		internal static void OnMainLoop(Action action)
		{
			lock (finished)
				finished.Enqueue(action);
		}

		internal static void EnsureDelegator()
		{
			if (delegator == null)
			{
				var go = new GameObject("HTTP Update Delegator");
				UnityEngine.Object.DontDestroyOnLoad(go);
				delegator = go.AddComponent<HTTPUpdateDelegator>();
			}
		}

		internal static void OnUpdate()
		{
			while (true)
			{
				Action a;
				lock (finished)
				{
					if (finished.Count == 0)
						return;
					a = finished.Dequeue();
				}
				a();
			}
		}
	}

	public class HTTPUpdateDelegator : MonoBehaviour
	{
		void Update()
		{
			HTTPManager.OnUpdate();
		}
	}

	public class HTTPRequest
	{
		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; set; }
		public OnRequestFinishedDelegate Callback { get; set; }
		public HTTPResponse Response { get; private set; }
		public Exception Exception { get; private set; }
		public byte[] RawData { get; set; }
		readonly Dictionary<string, string> fields = new Dictionary<string, string>();

		public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
		}

		public void AddField(string name, string value)
		{
			fields[name] = value;
			if (MethodType == HTTPMethods.Get)
				MethodType = HTTPMethods.Post;
		}

		/// <summary>Sends the request; the callback runs on the main loop with the response, or with null when it failed.</summary>
		public HTTPRequest Send()
		{
			HTTPManager.EnsureDelegator();
			Task.Run(async () => {
				HTTPResponse response = null;
				try
				{
					// Each send here makes and disposes its own HttpClient, so no connection is
					// kept for later requests, unlike BestHTTP, which keeps connections alive by
					// default.
					using (var handler = new SocketsHttpHandler { ConnectTimeout = HTTPManager.ConnectTimeout })
					using (var client = new HttpClient(handler) { Timeout = HTTPManager.RequestTimeout })
					{
						var msg = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
						if (fields.Count > 0)
							msg.Content = new FormUrlEncodedContent(fields);
						else if (RawData != null)
							msg.Content = new ByteArrayContent(RawData);
						using (var res = await client.SendAsync(msg))
						{
							response = new HTTPResponse((int)res.StatusCode, res.ReasonPhrase, await res.Content.ReadAsByteArrayAsync());
						}
					}
				}
				catch (Exception e)
				{
					Exception = e;
				}
				HTTPManager.OnMainLoop(() => {
					Response = response;
					if (response == null)
						Debug.Log("HTTPRequest " + Uri + " failed: " + (Exception != null ? Exception.Message : "no response"));
					if (Callback != null)
						Callback(this, response);
				});
			});
			return this;
		}
	}

	public class HTTPResponse
	{
		public int StatusCode { get; private set; }
		public string Message { get; private set; }
		public byte[] Data { get; private set; }

		public HTTPResponse(int statusCode, string message, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			Data = data;
		}

		public bool IsSuccess
		{
			// Only 2xx counts as success in this stub, while BestHTTP also treats 304 as success.
			get { return StatusCode >= 200 && StatusCode < 300; }
		}

		public string DataAsText
		{
			get { return Data == null ? null : System.Text.Encoding.UTF8.GetString(Data); }
		}
	}
}

namespace BestHTTP.Authentication
{
	public enum AuthenticationTypes
	{
		Unknown, Basic, Digest
	}
}
