// Stand-in for BestHTTP: GET requests handed on to System.Net.Http; the callback runs on the stand-in engine's frame loop, as BestHTTP calls back on Unity's main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    /// <summary>
    /// BestHTTP also has Queued, Aborted and ConnectionTimedOut states; this stub never reports
    /// them.
    /// </summary>
    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        TimedOut
    }

    /// <summary>
    /// In this stub a response carries only the body bytes. BestHTTP's response also gives the
    /// status code, the headers and the body as text.
    /// </summary>
    public class HTTPResponse
    {
        internal HTTPResponse(byte[] data) { Data = data; }

        public byte[] Data { get; private set; }
    }

    public sealed class HTTPRequest
    {
        private static readonly List<HTTPRequest> _Sent = new List<HTTPRequest>();

        private readonly Uri _uri;
        private readonly OnRequestFinishedDelegate _callback;
        private Task<HTTPResponse> _task;

        static HTTPRequest()
        {
            Engine.LateTick += Deliver;
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            _uri = uri;
            _callback = callback;
        }

        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public HTTPRequestStates State { get; private set; }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            _task = Fetch();
            _Sent.Add(this);
            return this;
        }

        // Any answer from the server is Finished, whatever its status; no answer is an error.
        private async Task<HTTPResponse> Fetch()
        {
            using (HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = ConnectTimeout }) { Timeout = Timeout })
            using (HttpResponseMessage message = await client.GetAsync(_uri))
            {
                return new HTTPResponse(await message.Content.ReadAsByteArrayAsync());
            }
        }

        private static void Deliver()
        {
            foreach (HTTPRequest request in _Sent.ToArray())
            {
                if (!request._task.IsCompleted)
                {
                    continue;
                }
                _Sent.Remove(request);
                HTTPResponse response = null;
                if (request._task.IsCompletedSuccessfully)
                {
                    request.State = HTTPRequestStates.Finished;
                    response = request._task.Result;
                }
                else
                {
                    request.State = request._task.IsCanceled ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error;
                }
                try
                {
                    request._callback(request, response);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
