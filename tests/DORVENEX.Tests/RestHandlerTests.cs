/*
 * Checks the two reply handlers against recording fakes. The privileges handler turns a reply's
 * customer status into a privilege set. The error handler shows a message or an error page for a
 * failing server or customer status and for HTTP status codes. It skips some server codes, and it
 * skips the ordering notice once ordering is already barred.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using DORVENEX.API.Models;
using DORVENEX.API.Services;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using Xunit;

namespace DORVENEX.Tests
{
    public class RestHandlerTests
    {
        private readonly FakePrivilegeService _privileges = new FakePrivilegeService { Current = Privileges.All };
        private readonly FakeErrorService _errors = new FakeErrorService();

        /// <summary>
        /// A fresh handler is built on each use but shares the same fakes, so the calls of all
        /// handlers in a test collect in one place.
        /// </summary>
        private RestApiErrorHandler ErrorHandler => new RestApiErrorHandler(_errors, _privileges);

        private static BaseApiModel Customer(bool success, bool orderAllowed, string message = null)
        {
            return new BaseApiModel { CustomerStatus = new CustomerStatus { IsSuccess = success, IsDoOrderAllowed = orderAllowed, ErrorMessage = message } };
        }

        [Fact]
        public void CustomerStatusSetsPrivileges()
        {
            var handler = new RestPrivilegesHandler(_privileges);

            handler.Handle(null);
            handler.Handle(new BaseApiModel { ServerStatus = new ServerStatus() });
            handler.Handle(Customer(false, true));
            handler.Handle(Customer(true, false));
            handler.Handle(Customer(true, true));

            // A null model and one with only a server status change nothing. A failed customer
            // status gives Default, success without ordering gives OrderingNotAllowed, and success
            // with ordering gives All.
            Assert.Equal(new[] { Privileges.Default, Privileges.OrderingNotAllowed, Privileges.All }, _privileges.Sets);
        }

        [Fact]
        public async Task FailuresShowMessageOrPageExceptForLoginAndTokenCodes()
        {
            foreach (var code in new[] { "SessionTimedOut", "AccessTokenNotDefined", "Broken" })
            {
                await ErrorHandler.Handle(new BaseApiModel { ServerStatus = new ServerStatus { ErrorCode = code, ErrorMessage = code } });
            }
            await ErrorHandler.Handle(Customer(false, true, "Blocked"));
            await ErrorHandler.Handle(Customer(true, true, "Fine"));
            await ErrorHandler.Handle(HttpStatusCode.BadGateway);
            await ErrorHandler.Handle(HttpStatusCode.NotFound);

            // SessionTimedOut and AccessTokenNotDefined show nothing, and a successful customer
            // status shows nothing even with a message.
            Assert.Equal(new[] { "Broken", "Blocked" }, _errors.Messages);
            // BadGateway leads to the server page and NotFound to the general one.
            Assert.Equal(new[] { ErrorType.Server, ErrorType.General }, _errors.Pages);
        }

        [Fact]
        public async Task OrderingNotAllowedIsShownOnlyWhileBasketIsAllowed()
        {
            await ErrorHandler.Handle(Customer(true, false, "No orders"));
            _privileges.Current = Privileges.OrderingNotAllowed;
            await ErrorHandler.Handle(Customer(true, false, "No orders again"));

            // The notice shows while the current privileges are All, and not once they are already
            // OrderingNotAllowed.
            Assert.Equal(new[] { "No orders" }, _errors.Messages);
        }

        private sealed class FakePrivilegeService : IPrivilegeService
        {
            public PrivilegeType Current;
            public readonly List<PrivilegeType> Sets = new List<PrivilegeType>();
            public event EventHandler OnPrivilegesChanged { add { } remove { } }
            public void Set(PrivilegeType privileges) => Sets.Add(privileges);
            /// <summary>
            /// Every requested flag must be set in Current.
            /// </summary>
            public bool Check(PrivilegeType privileges) => (Current & privileges) == privileges;
            public PrivilegeType GetCurrentPrivileges() => Current;
        }

        private sealed class FakeErrorService : IErrorService
        {
            public readonly List<string> Messages = new List<string>();
            public readonly List<ErrorType> Pages = new List<ErrorType>();
            public Task ShowErrorPage(ErrorType errorType) => Task.Run(() => Pages.Add(errorType));
            public Task ShowErrorMessage(string message, bool onUIThread = true) => Task.Run(() => Messages.Add(message));
        }
    }
}
