// Stands in for BestHTTP's HTTPRequest, HTTPMethods and HTTPRequestStates: the request is handed on
// to System.Net.Http.HttpClient on a worker thread. The game polls State from a coroutine, so it
// reads the result on the main thread; Response and Exception are set before State leaves the
// pending states.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
    }

    /// <summary>
    /// The pending states come before Finished, the end states from Finished on; callers wait while
    /// State &lt; Finished.
    /// </summary>
    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
    }

    public class HTTPRequest
    {
        static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(20) })
        {
            Timeout = TimeSpan.FromSeconds(60),
        };

        readonly Uri uri;
        readonly HTTPMethods method;
        volatile HTTPRequestStates state = HTTPRequestStates.Initial;

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods method)
        {
            this.uri = uri;
            this.method = method;
        }

        /// <summary>The body sent with the request.</summary>
        public byte[] RawData { get; set; }

        public HTTPRequestStates State { get { return state; } }

        /// <summary>Set once the server has answered, whatever its status code.</summary>
        public HTTPResponse Response { get; private set; }

        /// <summary>Set when the request ended in Error.</summary>
        public Exception Exception { get; private set; }

        public HTTPRequest Send()
        {
            if (state != HTTPRequestStates.Initial) return this;
            state = HTTPRequestStates.Queued;
            Task.Run(Run);
            return this;
        }

        async Task Run()
        {
            state = HTTPRequestStates.Processing;
            try
            {
                using (var message = new HttpRequestMessage(method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, uri))
                {
                    if (RawData != null) message.Content = new ByteArrayContent(RawData);
                    using (HttpResponseMessage answer = await Client.SendAsync(message).ConfigureAwait(false))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        Response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, data);
                    }
                }
                state = HTTPRequestStates.Finished;
            }
            catch (OperationCanceledException e)
            {
                Exception = e;
                state = HTTPRequestStates.TimedOut;
            }
            catch (Exception e)
            {
                Exception = e;
                state = HTTPRequestStates.Error;
            }
        }
    }
}
