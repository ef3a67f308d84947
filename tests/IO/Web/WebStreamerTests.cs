/*
 * Serves /hello, and a 404 for every other path, from an HttpListener on a free loopback port,
 * then checks that WebStreamer fetches a page as text or as a reader and that an HTTP error
 * reaches the caller after a single request.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LorvoRia.Utilities.IO.Web;
using Xunit;

namespace LorvoRia.Utilities.Tests.IO.Web {
	public class WebStreamerTests : IDisposable {
		private readonly HttpListener listener = new HttpListener();
		private readonly string baseUrl;
		private int missingRequests;

		public WebStreamerTests() {
			// Binding port 0 lets the system pick a free port, which is then released so
			// HttpListener can use it.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			baseUrl = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(baseUrl);
			listener.Start();
			// The thread is a background thread, so a blocked GetContext does not keep the test
			// process alive.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		private void Serve() {
			try {
				while (true) {
					HttpListenerContext context = listener.GetContext();
					if (context.Request.Url.AbsolutePath == "/hello") {
						byte[] body = Encoding.UTF8.GetBytes("hello there");
						context.Response.OutputStream.Write(body, 0, body.Length);
					}
					else {
						// Interlocked is used because this runs on the server thread while the
						// test reads the count.
						Interlocked.Increment(ref missingRequests);
						context.Response.StatusCode = 404;
					}
					context.Response.Close();
				}
			}
			catch (Exception) {
				// The listener was stopped.
			}
		}

		public void Dispose() {
			listener.Close();
		}

		[Fact]
		public void FetchesTheUrlAsTextOrReader() {
			using (WebStreamer streamer = new WebStreamer(baseUrl + "hello")) {
				Assert.Equal("hello there", streamer.LoadFromWeb());
				using (TextReader reader = streamer.ReadFromWeb()) {
					Assert.Equal("hello there", reader.ReadToEnd());
				}
			}
		}

		[Fact]
		public void HttpErrorIsRethrownWithoutRetrying() {
			using (WebStreamer streamer = new WebStreamer(new WebClient(), baseUrl + "missing")) {
				WebException error = Assert.Throws<WebException>(() => streamer.StreamFromWeb());
				Assert.Equal(WebExceptionStatus.ProtocolError, error.Status);
			}
			// Exactly one request reached the server, so the error was not retried.
			Assert.Equal(1, missingRequests);
		}
	}
}
