/*
 * Tests covering how a caller's identity reaches a .NET Remoting server, how a provider can act as
 * a configured user, how a nested local call interacts with an outer one, and how a user-service
 * cache stores results. The remoting test sends real calls over a loopback TCP channel and
 * unregisters that channel when it finishes. The cache test uses a fake service that counts calls
 * by method name, and it uses reflection to make the cached baseline list old.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using Selledor.Utils.AOP;
using SelleDor.Baseline.Security.Common;
using Xunit;

namespace Selledor.Tests.Server
{
    /// <summary>A remote service that answers with the caller identity the server sees.</summary>
    public class CallerEcho : MarshalByRefObject
    {
        /// <summary>
        /// Runs on the server for each call and returns null when the provider reports no identity.
        /// </summary>
        public string CallerSid()
        {
            var provider = new RemoteClientUserProvider();
            return provider.IsIdentityAvailable() ? provider.IdentitySid.Value : null;
        }
    }

    public class IdentityTests
    {
        private const string Sid = "S-1-5-21-1004336348-1177238915-682003330-1001";

        [Fact]
        public void TheServerSeesEachCallersSidAndNotAnEarlierCallers()
        {
            // The client identification sink comes after the binary formatter and the server
            // identification sink comes after its formatter, so each call passes through both.
            var client = new BinaryClientFormatterSinkProvider { Next = new ClientUserIdentificationSinkProvider() };
            var server = new BinaryServerFormatterSinkProvider { Next = new ServerUserIdentificationSinkProvider(null, null) };
            // Port 0 lets the OS choose a free port, so GetUrlsForUri is used to find the real
            // URL.
            var channel = new TcpChannel(new Hashtable { { "name", "identity-test" }, { "port", 0 }, { "machineName", "localhost" } }, client, server);
            ChannelServices.RegisterChannel(channel, false);
            try
            {
                // SingleCall creates a new CallerEcho for each call, so no object state carries
                // over between the two calls.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(CallerEcho), "CallerEcho.rem", WellKnownObjectMode.SingleCall);
                var echo = (CallerEcho)Activator.GetObject(typeof(CallerEcho), channel.GetUrlsForUri("CallerEcho.rem")[0]);

                // The SID placed in the logical call context is what the server is expected to
                // report.
                CallContext.LogicalSetData(RemoteClientUserProvider.REQUEST_HEADER_PROPERTY_NAME, Sid);
                try
                {
                    Assert.Equal(Sid, echo.CallerSid());
                }
                finally
                {
                    // Freeing the slot leaves only the client sink to identify the second call.
                    CallContext.FreeNamedDataSlot(RemoteClientUserProvider.REQUEST_HEADER_PROPERTY_NAME);
                }
                // Now only the client sink identifies the caller, as the current Windows user,
                // or not at all where there are no Windows SIDs.
                Assert.NotEqual(Sid, echo.CallerSid());
            }
            finally
            {
                // The channel registration is global, so it is removed even when an assertion
                // fails.
                ChannelServices.UnregisterChannel(channel);
            }
        }

        [Fact]
        public void PropertyUserProviderActsAsTheConfiguredUser()
        {
            var provider = new PropertyUserProvider();
            provider.Users["ana"] = new SecurityIdentifier(Sid);
            // The provider reports no identity until CurrentUser is set.
            Assert.False(provider.IsIdentityAvailable());

            provider.CurrentUser = "ana";

            Assert.Equal(new SecurityIdentifier(Sid), provider.Identity.Sid);
            // Assert.Throws checks for exactly Exception, because "bob" is not in Users, and the
            // next line shows that the failed assignment leaves CurrentUser unchanged.
            Assert.Throws<Exception>(() => provider.CurrentUser = "bob");
            Assert.Equal("ana", provider.CurrentUser);
        }
        /// <summary>
        /// A minimal invocation whose Proceed runs the given delegate and whose Method is always
        /// null.
        /// </summary>
        private class Call : AopAlliance.Intercept.IMethodInvocation
        {
            private readonly Func<object> body;
            public Call(Func<object> body) { this.body = body; }
            public System.Reflection.MethodInfo Method { get { return null; } }
            public object Proceed() { return body(); }
        }

        [Fact]
        public void ANestedLocalCallLeavesTheRestOfTheOuterCallLocal()
        {
            var advice = new LocalInvocationMarkerAroundAdvice();
            var provider = new RemoteClientUserProvider();
            // The inner Invoke returns before the outer body checks for an identity, so the test
            // shows the nested call did not clear the outer call's state.
            object seen = advice.Invoke(new Call(() => { advice.Invoke(new Call(() => null)); return provider.IsIdentityAvailable(); }));
            Assert.Equal(true, seen);
        }
    }

    public class UserServiceProxyCacheTests
    {
        [Fact]
        public void BaselineUsersAreServedFromTheCacheForFiveMinutes()
        {
            var member = new User("S-1-5-21-1-2-3-1001");
            var service = new Fake<IUserService>((method, args) =>
                method == "GetBaselineUsers" ? new List<User> { member } : (object)new User(((User)args[0]).Sid) { Name = "fetched" });
            var cache = new UserServiceProxyCache(service.Object);

            // The returned User is the same instance as the baseline member, although only a new
            // User with the same Sid was passed in.
            Assert.Same(member, cache.GetUserData(new User(member.Sid)));
            var outsider = new User("S-1-5-21-1-2-3-1002");
            Assert.Equal("fetched", cache.GetUserData(outsider).Name);
            // This repeated lookup is served from the cache, so GetUserData still counts 1.
            cache.GetUserData(outsider);
            cache.GetBaselineUsers();
            Assert.Equal(1, service.CountOf("GetUserData"));
            Assert.Equal(1, service.CountOf("GetBaselineUsers"));

            // Setting the private field to six minutes ago makes the list older than five minutes,
            // so the next call fetches the list again; renaming the field breaks this step.
            typeof(UserServiceProxyCache).GetField("baselineUsersListAge", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(cache, DateTime.Now.AddMinutes(-6));
            cache.GetBaselineUsers();
            Assert.Equal(2, service.CountOf("GetBaselineUsers"));
        }
    }
}
