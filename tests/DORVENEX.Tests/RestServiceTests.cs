/*
 * Runs RestService against a local HttpListener that records each request and answers every one
 * with the same JSON body and a status the test can change. Recording fakes take the handler calls
 * and supply the locale, the connectivity and the URL. The tests check what goes into a request,
 * how the reply reaches the handlers, and what happens on an error status or without a connection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Services;
using DORVENEX.API.Services.Utils;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using Xunit;

namespace DORVENEX.Tests
{
    public class RestServiceTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentQueue<(string Method, string Url, string Body)> _requests = new ConcurrentQueue<(string, string, string)>();
        private readonly FakeHandlers _handlers = new FakeHandlers();
        private readonly FakeDevice _device = new FakeDevice();
        private readonly RestService _service;
        private readonly string _url;
        private int _status = 200;

        public RestServiceTests()
        {
            // HttpListener needs a fixed port, so a free one is found by binding a TcpListener to
            // port 0 and releasing it just before use.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            // The serving loop runs in the background without being awaited and keeps answering
            // while the listener is listening.
            _ = Serve();
            _url = _device.Url = $"http://127.0.0.1:{port}/shop?ViewAction=Basket";
            // The handler fake fills both handler parameters and the device fake both device
            // parameters.
            _service = new RestService(_handlers, _handlers, _device, _device);
        }

        public void Dispose() => _listener.Close();

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                var request = context.Request;
                _requests.Enqueue((request.HttpMethod, request.RawUrl, new StreamReader(request.InputStream).ReadToEnd()));
                var reply = Encoding.UTF8.GetBytes("{\"Name\":\"Anna\"}");
                // The status is read per request, so setting _status before a call changes the
                // reply.
                context.Response.StatusCode = _status;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        [Fact]
        public async Task RequestsCarryLocaleAndTokenAndRepliesReachTheHandlers()
        {
            // Post adds locale and accessToken after the given fields of the JSON body; Get puts
            // both into the query string.
            var posted = await _service.Post<NamedModel>(_url, new Dictionary<string, object> { { "sku", "A1" } }, true, "t1");
            var got = await _service.Get<NamedModel>(_url, null, true, "t1");
            // The session request carries only the token, with no locale.
            await new RestAuthService(_service, _device).GetSessionData("t2");

            var requests = _requests.ToArray();
            Assert.Equal(("POST", "{\"sku\":\"A1\",\"locale\":\"de-CH\",\"accessToken\":\"t1\"}"), (requests[0].Method, requests[0].Body));
            Assert.Equal(("GET", "/shop?ViewAction=Basket&locale=de-CH&accessToken=t1"), (requests[1].Method, requests[1].Url));
            Assert.Equal("/shop?ViewAction=Basket&accessToken=t2", requests[2].Url);
            Assert.Equal((true, "Anna", "Anna"), (posted.Success, posted.Data.Name, got.Data.Name));
            // After the successful POST the status handler sees the reply model first and the
            // privileges handler second.
            Assert.Equal(("status", posted.Data), _handlers.Calls[0]);
            Assert.Equal(("privileges", posted.Data), _handlers.Calls[1]);
        }

        [Fact]
        public async Task ServerErrorGoesToTheStatusCodeHandler()
        {
            _status = 503;

            var result = await _service.Post<NamedModel>(_url, null, true, "t1");

            Assert.False(result.Success);
            // An error status reaches only the status code handler, which receives the code.
            Assert.Equal(new[] { ("code", (object)HttpStatusCode.ServiceUnavailable) }, _handlers.Calls);
        }

        [Fact]
        public async Task NoConnectionShowsConnectionErrorAndSendsNothing()
        {
            _device.Online = false;

            await _service.Get<NamedModel>(_url, null, true, "t1");

            // Without a connection only the connection error is shown, and no request reaches the
            // listener.
            Assert.Equal(new[] { ("show", (object)ErrorType.Connection) }, _handlers.Calls);
            Assert.Empty(_requests);
        }

        public class NamedModel : BaseApiModel
        {
            public string Name { get; set; }
        }

        private sealed class FakeDevice : ILocaleService, IConnectivityService, IApiUrlProvider
        {
            public bool Online = true;
            public string Url;
            public string GetFormattedCode() => "de-CH";
            public bool IsWiFiAvailable() => Online;
            /// <summary>
            /// Online drives both connectivity checks.
            /// </summary>
            public bool IsAnyConnectionAvailable() => Online;
            public string ApiHost => null;
            public string GetUrl(string viewAction) => Url;
            public bool IsAction(string url, string viewAction) => false;
        }

        private sealed class FakeHandlers : IRestApiErrorHandler, IRestPrivilegesHandler
        {
            public readonly List<(string, object)> Calls = new List<(string, object)>();
            public Task ShowError(ErrorType errorType) => Record("show", errorType);
            public Task Handle(BaseApiModel apiModel) => Record("status", apiModel);
            public Task Handle(HttpStatusCode statusCode) => Record("code", statusCode);
            /// <summary>
            /// Explicit implementation keeps the privileges handler's void Handle apart from the
            /// error handler's Task Handle with the same parameter type, and records it under its
            /// own name.
            /// </summary>
            void IRestPrivilegesHandler.Handle(BaseApiModel apiModel) => Record("privileges", apiModel);

            private Task Record(string call, object argument)
            {
                Calls.Add((call, argument));
                return Task.CompletedTask;
            }
        }
    }
}
