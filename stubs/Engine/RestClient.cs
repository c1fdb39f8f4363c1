// Stand-in for the RestClient library (Proyecto26): real HTTP through HttpClient, settled on the engine's main thread in a later frame.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Proyecto26
{
    public class RequestHelper
    {
        public string Uri;
        public string Method = "GET";
        public string BodyString;
        /// <summary>Seconds; 0 waits without limit.</summary>
        public int Timeout;
    }

    public class ResponseHelper
    {
        public long StatusCode;
        public string Error;
        public string Text;
    }

    public class RequestException : Exception
    {
        public bool IsNetworkError { get; }
        public RequestException(string message, bool isNetworkError) : base(message)
        {
            IsNetworkError = isNetworkError;
        }
    }

    public class Promise<T>
    {
        bool m_Settled;
        T m_Value;
        Exception m_Error;
        Action<T> m_OnResolved;
        Action<Exception> m_OnRejected;

        internal void Settle(T value, Exception error)
        {
            m_Settled = true;
            m_Value = value;
            m_Error = error;
            Notify();
        }

        void Notify()
        {
            if (!m_Settled) return;
            if (m_Error == null) m_OnResolved?.Invoke(m_Value);
            else m_OnRejected?.Invoke(m_Error);
        }

        public Promise<T> Then(Action<T> onResolved, Action<Exception> onRejected)
        {
            var next = new Promise<T>();
            // Each Then or Catch replaces the handlers stored before it, so a promise here serves
            // only its latest handler, unlike the RSG promises RestClient returns, which keep
            // every handler attached.
            m_OnResolved = v => Run(next, () => onResolved(v), v);
            m_OnRejected = e => Run(next, () => onRejected(e), default);
            Notify();
            return next;
        }

        public Promise<T> Catch(Action<Exception> onRejected)
        {
            // Catch returns this same promise in this stub, unlike RSG, where Catch returns a new
            // promise.
            m_OnRejected = onRejected;
            Notify();
            return this;
        }

        static void Run(Promise<T> next, Action handler, T value)
        {
            try
            {
                handler();
                next.Settle(value, null);
            }
            catch (Exception e)
            {
                next.Settle(default, e);
            }
        }
    }

    public static class RestClient
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>A non-2xx answer, a network failure or a timeout rejects.</summary>
        public static Promise<ResponseHelper> Request(RequestHelper request)
        {
            var promise = new Promise<ResponseHelper>();
            Task.Run(async () =>
            {
                using var cts = request.Timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(request.Timeout)) : new CancellationTokenSource();
                try
                {
                    var message = new HttpRequestMessage(new HttpMethod(request.Method), request.Uri);
                    if (request.BodyString != null) message.Content = new StringContent(request.BodyString, Encoding.UTF8, "application/json");
                    var response = await s_Client.SendAsync(message, cts.Token);
                    string text = await response.Content.ReadAsStringAsync(cts.Token);
                    long code = (long)response.StatusCode;
                    if (response.IsSuccessStatusCode)
                        Engine.Post(() => promise.Settle(new ResponseHelper { StatusCode = code, Text = text }, null));
                    else
                        Engine.Post(() => promise.Settle(null, new RequestException("HTTP/1.1 " + code + " " + response.ReasonPhrase, false)));
                }
                catch (OperationCanceledException)
                {
                    Engine.Post(() => promise.Settle(null, new RequestException("Request timeout", true)));
                }
                catch (Exception e)
                {
                    Engine.Post(() => promise.Settle(null, new RequestException(e.Message, true)));
                }
            });
            return promise;
        }
    }
}
