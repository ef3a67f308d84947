/*
 * Opens a URL through a WebClient, retrying on network errors, and returns the result as a raw
 * stream, a TextReader or a whole string. StreamFromWeb makes up to four attempts, and the two
 * reading methods build on it, treating Stream.Null as nothing returned. Credentials live on the
 * held WebClient. Dispose disposes that client, including one the caller passed in.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;

namespace LorvoRia.Utilities.IO.Web
{
    public class WebStreamer :
        IDisposable
    {
        /// <summary>
        /// Shared by all reads and disposed by Dispose; replacing it through the WebClient property
        /// drops any credentials set on the old one.
        /// </summary>
        private WebClient _WebClient;

        private Uri _StreamUrl;

        public WebStreamer(WebClient webClient, String streamUrl)
            : this(webClient, new Uri(streamUrl))
        {
        }

        public WebStreamer(WebClient webClient, Uri streamUrl)
        {
            this._WebClient = webClient;

            this._StreamUrl = streamUrl;
        }

        public WebStreamer(ICredentials credentials, String streamUrl)
            : this(credentials, new Uri(streamUrl))
        {
        }

        public WebStreamer(ICredentials credentials, Uri streamUrl)
        {
            this._WebClient = new WebClient();

            this._WebClient.Credentials = credentials;

            this._StreamUrl = streamUrl;
        }

        public WebStreamer(String streamUrl)
            : this(new Uri(streamUrl))
        {
        }

        public WebStreamer(Uri streamUrl)
        {
            this._WebClient = new WebClient();

            this._StreamUrl = streamUrl;
        }

        public Uri StreamUrl
        {
            get
            {
                return this._StreamUrl;
            }
            set
            {
                this._StreamUrl = value;
            }
        }

        public WebClient WebClient
        {
            get
            {
                return this._WebClient;
            }
            set
            {
                this._WebClient = value;
            }
        }

        public ICredentials Credentials
        {
            get
            {
                return this._WebClient.Credentials;
            }
            set
            {
                this._WebClient.Credentials = value;
            }
        }

        public Stream StreamFromWeb()
        {
            Stream stream = null;

            // Attempts i = 0..3 make four tries; after a success, the check below ends the loop on
            // the next pass.
            for (int i = 0; i <= 3; i++)
            {
                if (stream != null)
                    break;
                try
                {
                    stream = this._WebClient.OpenRead(this._StreamUrl);
                }
                catch (WebException x)
                {
                    // Protocol errors, such as an HTTP error status, are rethrown at once without
                    // a retry.
                    if (x.Status == WebExceptionStatus.ProtocolError)
                    {
                        throw;
                    }

                    if (x.Status != WebExceptionStatus.Success)
                    {
                        if (i == 3)
                        {
                            throw;
                        }

                        // Other failures wait two seconds and retry, so a request that keeps
                        // failing costs three waits (six seconds) before the fourth failure is
                        // rethrown.
                        Thread.Sleep(2000);
                    }
                }
            }

            if (stream == null)
            {
                // Stream.Null is the sentinel that ReadFromWeb and LoadFromWeb compare by
                // reference.
                stream = Stream.Null;
            }

            return stream;
        }

        public TextReader ReadFromWeb()
        {
            Stream stream = this.StreamFromWeb();

            if (stream == Stream.Null)
            {
                return TextReader.Null;
            }

            // The caller owns the returned reader and must close it to release the response.
            return new StreamReader(stream);
        }

        public String LoadFromWeb()
        {
            // Stays null when StreamFromWeb gave Stream.Null.
            String retVal = null;

            Stream stream = this.StreamFromWeb();

            if (stream != Stream.Null)
            {
                StreamReader sReader = new StreamReader(stream);

                // Closing in finally also releases the response when reading it fails.
                try
                {
                    retVal = sReader.ReadToEnd();
                }
                finally
                {
                    sReader.Close();
                    stream.Close();
                }
            }

            return retVal;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this._StreamUrl = null;

            this._WebClient.Dispose();

            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
