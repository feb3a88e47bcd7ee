/*
 * Tests two API helpers: how ServerStatus decides whether a failed call needs a new access token
 * or a new login, and how QueryStringHelper reads and builds URL query strings. Each test builds
 * its inputs inline and checks exact results, with no shared state.
 */
using System.Collections.Generic;
using System.Linq;
using DORVENEX.API.Helpers;
using DORVENEX.API.Models;
using Xunit;

namespace DORVENEX.Tests
{
    public class ApiHelperTests
    {
        [Fact]
        public void ServerStatusAsksForTokenOrLoginOnlyOnFailure()
        {
            // Session codes should ask only for a new access token, the token codes on the next
            // line only for a new login, and "ProductNotFound" for neither.
            var token = new[] { "SessionTimedOut", "SessionClosed", "SessionNotExists", "SessionNotDefined" };
            var login = new[] { "AccessTokenNotDefined", "AccessTokenNotExists", "SessionUserError", "RefreshTokenNotDefined", "RefreshTokenNotExists" };
            foreach (var code in token.Concat(login).Append("ProductNotFound"))
            {
                var failed = new ServerStatus { ErrorCode = code };
                var succeeded = new ServerStatus { ErrorCode = code, IsSuccess = true };
                // Every code is checked twice, so a status marked as a success asks for nothing
                // whatever its error code says.
                Assert.Equal((token.Contains(code), login.Contains(code)), (failed.IsNewAccessTokenRequired(), failed.IsLoginRequired()));
                Assert.Equal((false, false), (succeeded.IsNewAccessTokenRequired(), succeeded.IsLoginRequired()));
            }
        }

        [Fact]
        public void ParseReadsTheQueryOfAnEscapedUrl()
        {
            // The URL separates its first pair with the entity "&amp;", has a key "flag" with no
            // value, and escapes UTF-8 and reserved characters in values.
            var parsed = QueryStringHelper.ParseQueryString("https://shop.example/x?ViewAction=Login&amp;name=J%C3%BCrgen%20M&loginToken=ab%2Fc&flag&q=salt%20%26%20pepper&sum=a%3Db");

            // The expected result shows the entity read as a separator, the bare key dropped, and
            // %26 and %3D decoded inside values without splitting them into extra pairs.
            Assert.Equal(new Dictionary<string, string> { { "ViewAction", "Login" }, { "name", "Jürgen M" }, { "loginToken", "ab/c" }, { "q", "salt & pepper" }, { "sum", "a=b" } }, parsed);
        }

        [Fact]
        public void FormatUrlAppendsAnEncodedQuery()
        {
            var query = new Dictionary<string, string> { { "q", "salt & pepper" }, { "n", "1" } };

            // Spaces become '+' and '&' becomes %26; an existing query is extended with '&', and a
            // null query leaves the URL as it was.
            Assert.Equal("https://shop.example/x?q=salt+%26+pepper&n=1", QueryStringHelper.FormatUrl("https://shop.example/x", query));
            Assert.Equal("https://shop.example/x?a=b&q=salt+%26+pepper&n=1", QueryStringHelper.FormatUrl("https://shop.example/x?a=b", query));
            Assert.Equal("https://shop.example/x?a=b", QueryStringHelper.FormatUrl("https://shop.example/x?a=b", null));
        }
    }
}
