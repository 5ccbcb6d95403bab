/*
 * Tests the data-access layer. TransactionAdviceTests drives the internal transaction interceptor
 * with hand-built method invocations and a volatile enlistment that records commit or rollback.
 * The interceptor works over a TransactionalConnectionSource backed by a fake whose calls are
 * counted. ConnectionAndPortfolioTests checks that the multi-string connection source tries two
 * loopback listeners in list order, that per-item XML fragments are merged into portfolio XML, and
 * that the SQL DAOs close the connections they took when a command throws. SqlExceptions with
 * chosen error numbers are built by reflection over non-public SqlClient members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Xml.Linq;
using AopAlliance.Intercept;
using Selledor.Baseline;
using Selledor.Baseline.DAO;
using Xunit;

namespace Selledor.Tests.Server
{
    public class TransactionAdviceTests
    {
        /// <summary>
        /// A minimal IMethodInvocation: Proceed runs the supplied delegate, and Method reports the
        /// delegate's own method, so the advice sees a real MethodInfo.
        /// </summary>
        private class Invocation : IMethodInvocation
        {
            private readonly Func<object> body;

            public Invocation(Func<object> body)
            {
                this.body = body;
            }

            public MethodInfo Method
            {
                get { return body.Method; }
            }

            public object Proceed()
            {
                return body();
            }
        }

        /// <summary>
        /// A volatile enlistment that votes prepared and records whether the ambient transaction
        /// committed or rolled back; InDoubt leaves Result null.
        /// </summary>
        private class Outcome : IEnlistmentNotification
        {
            public string Result;

            public void Prepare(PreparingEnlistment e) { e.Prepared(); }
            public void Commit(Enlistment e) { Result = "commit"; e.Done(); }
            public void Rollback(Enlistment e) { Result = "rollback"; e.Done(); }
            public void InDoubt(Enlistment e) { e.Done(); }
        }

        /// <summary>
        /// Each NewConnection on the fake returns a new, unopened SqlConnection, and every other
        /// call returns null; CountOf later tells how often a method was called.
        /// </summary>
        private readonly Fake<IConnectionSource> inner = new Fake<IConnectionSource>((m, a) => m == "NewConnection" ? new SqlConnection() : null);
        private readonly TransactionalConnectionSource source = new TransactionalConnectionSource();
        private readonly IMethodInterceptor advice;

        public TransactionAdviceTests()
        {
            source.ConnectionSource = inner.Object;
            // Internal: the container that wires it creates it by reflection too.
            advice = (IMethodInterceptor)Activator.CreateInstance(typeof(TransactionalConnectionSource).Assembly.GetType("Selledor.Baseline.DAO.TransactionAdvice"), true);
            // The property is set by reflection because the advice is known here only as
            // IMethodInterceptor.
            advice.GetType().GetProperty("ConnectionSource").SetValue(advice, source);
        }

        /// <summary>
        /// Must run inside an advised call, where Transaction.Current is set; outside one, Current
        /// is null and the enlistment would fail.
        /// </summary>
        private Outcome Enlist()
        {
            var outcome = new Outcome();
            Transaction.Current.EnlistVolatile(outcome, EnlistmentOptions.None);
            return outcome;
        }

        /// <summary>
        /// Builds a SqlException with one error of the given number. It takes the non-public
        /// SqlError constructor with the fewest parameters and passes the number first, "error" for
        /// strings, defaults for other value types and null for the rest. It then adds the error to
        /// a non-publicly created collection and calls the internal CreateException factory.
        /// </summary>
        private static SqlException SqlError(int number)
        {
            ConstructorInfo ctor = typeof(SqlError).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).OrderBy(c => c.GetParameters().Length).First();
            object[] args = ctor.GetParameters().Select((p, i) => i == 0 ? number : p.ParameterType == typeof(string) ? "error" : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(errors, new[] { ctor.Invoke(args) });
            return (SqlException)typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(SqlErrorCollection), typeof(string) }, null).Invoke(null, new object[] { errors, "11.0" });
        }

        [Fact]
        public void CallsOfOneLogicalThreadShareOneConnectionAndCommitTogether()
        {
            IDbConnection first = null, nested = null, otherThread = null;
            Outcome outcome = null;

            // The outer body enlists, takes and closes a connection, makes a nested advised call
            // and opens a connection on a separate thread.
            object result = advice.Invoke(new Invocation(() =>
            {
                outcome = Enlist();
                first = source.NewConnection();
                source.Close(first);
                // A nested advised call joins the scope instead of opening its own.
                nested = (IDbConnection)advice.Invoke(new Invocation(() => source.NewConnection()));
                // A new thread is outside this logical thread's scope, so it must get a connection
                // of its own.
                var thread = new Thread(() => otherThread = source.NewConnection());
                thread.Start();
                thread.Join();
                return "done";
            }));

            Assert.Equal("done", result);
            Assert.Same(first, nested);
            Assert.NotSame(first, otherThread);
            // Two inner connections in all: one shared by the outer and nested calls, and one for
            // the other thread.
            Assert.Equal(2, inner.CountOf("NewConnection"));
            // Returning normally commits the enlisted transaction, and no scope is left open
            // afterwards.
            Assert.Equal("commit", outcome.Result);
            Assert.False(source.IsInTransactionScope());
        }

        [Fact]
        public void AFailedCallRollsBackAndDeadlocksBecomeTransactionErrors()
        {
            Outcome outcome = null;
            var error = new InvalidOperationException("broken");

            // The same exception object is rethrown unchanged, and the transaction rolls back.
            Assert.Same(error, Assert.Throws<InvalidOperationException>(() => advice.Invoke(new Invocation(() => { outcome = Enlist(); throw error; }))));
            Assert.Equal("rollback", outcome.Result);
            Assert.False(source.IsInTransactionScope());

            // Error 1205 is wrapped in BaselineTransactionException with the SqlException as its
            // inner exception; error 2627 becomes a BaselineDbException instead. Neither leaves a
            // scope behind.
            var deadlock = Assert.Throws<BaselineTransactionException>(() => advice.Invoke(new Invocation(() => { throw SqlError(1205); })));
            Assert.Equal(1205, ((SqlException)deadlock.InnerException).Number);
            Assert.Throws<BaselineDbException>(() => advice.Invoke(new Invocation(() => { throw SqlError(2627); })));
            Assert.False(source.IsInTransactionScope());
        }
    }

    public class ConnectionAndPortfolioTests
    {
        [Fact]
        public void MultiStringSourceTriesTheServersInListOrderThenGivesUp()
        {
            // Two listeners on free loopback ports accept each TCP connection, record the port
            // that was contacted and drop it, so no SQL handshake can succeed.
            var listeners = new[] { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
            var contacted = new List<int>();
            foreach (TcpListener listener in listeners)
            {
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Task.Run(async () =>
                {
                    while (true)
                    {
                        TcpClient client = await listener.AcceptTcpClientAsync();
                        lock (contacted) contacted.Add(port);
                        client.Close();
                    }
                });
            }
            // The ports are listed in reverse creation order, so the contact order follows the
            // list and not the order in which the listeners were set up.
            List<int> ports = listeners.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).Reverse().ToList();
            var source = new SqlMultiStringConnectionSource
            {
                ConnectionStringList = ports.Select(p => "Data Source=tcp:localhost," + p + ";User ID=u;Password=p;Connect Timeout=2;Pooling=false").ToList()
            };

            try
            {
                // Once every server in the list has failed, NewConnection gives up with a
                // BaselineException.
                Assert.Throws<BaselineException>(() => source.NewConnection());
            }
            finally
            {
                foreach (TcpListener listener in listeners) listener.Stop();
            }

            // Distinct removes repeat contacts to a port, and the order of first contacts must
            // equal the list order.
            lock (contacted) Assert.Equal(ports, contacted.Distinct().ToList());
        }

        [Fact]
        public void PortfolioXmlGetsEachItemsFragmentsAsItsFirstChildren()
        {
            // The item "other" gets no fragments and must keep its own children as they are.
            Guid root = Guid.NewGuid(), leaf = Guid.NewGuid(), other = Guid.NewGuid();
            var fragments = new PortfolioXmlFragments();
            fragments[root] = new PortfolioItemXmlFragments();
            fragments[root].AddFragment("<files n='1'/>");
            fragments[leaf] = new PortfolioItemXmlFragments();
            fragments[leaf].AddFragment("<files n='2'/>");
            fragments[leaf].AddFragment("<files n='3'/>");
            string xml = "<portfolio name='p'><root id='" + root + "'><child id='" + leaf + "'/><child id='" + other + "'><note>x</note></child></root></portfolio>";

            // Each item's fragments become its first children, in the order they were added, ahead
            // of its existing child elements; the root element's attributes are kept.
            XElement merged = XDocument.Parse(PortfolioXmlBuilder.BuildPortfolioXml(xml, fragments)).Root;

            XElement mergedRoot = merged.Element("root");
            Assert.Equal("p", (string)merged.Attribute("name"));
            Assert.Equal(new[] { "files", "child", "child" }, mergedRoot.Elements().Select(e => e.Name.LocalName));
            Assert.Equal(new[] { "2", "3" }, mergedRoot.Elements("child").First().Elements("files").Select(e => (string)e.Attribute("n")));
            // The item without fragments keeps its note as its only content.
            Assert.Equal("<note>x</note>", string.Concat(mergedRoot.Elements("child").Last().Nodes()));
        }

        [Fact]
        public void PortfolioDaosHandTheirConnectionBackEvenWhenTheCommandFails()
        {
            // The connections are never opened, so every command fails; each must still be closed.
            var source = new Fake<IConnectionSource>((m, a) => m == "NewConnection" ? new SqlConnection() : null);
            // Both DAOs share one fake, so the Close count covers all four calls.
            var portfolios = new SqlPortfolioDao { ConnectionSource = source.Object };
            var locks = new SqlPortfolioLockDAO { ConnectionSource = source.Object };
            var user = new System.Security.Principal.SecurityIdentifier("S-1-5-32-544");

            Assert.ThrowsAny<InvalidOperationException>(() => portfolios.IsPortfolioRepositoryEmpty());
            Assert.ThrowsAny<InvalidOperationException>(() => portfolios.GetPortfolioId());
            Assert.ThrowsAny<InvalidOperationException>(() => locks.AddLock(Guid.NewGuid(), user));
            Assert.ThrowsAny<InvalidOperationException>(() => locks.RemoveLock(Guid.NewGuid(), user));

            // Four failing calls must add up to four closes.
            Assert.Equal(4, source.CountOf("Close"));
        }

        [Fact]
        public void TheProjectDaoHandsEveryConnectionBackEvenWhenTheCommandFails()
        {
            var source = new Fake<IConnectionSource>((m, a) => m == "NewConnection" ? new SqlConnection() : null);
            // The time service fake answers every call with the current UTC time.
            var projects = new SqlProjectDao { ConnectionSource = source.Object, TimeService = new Fake<Selledor.Baseline.Server.Common.ITimeService>((m, a) => DateTime.UtcNow).Object };
            var user = new System.Security.Principal.SecurityIdentifier("S-1-5-32-544");

            Assert.ThrowsAny<InvalidOperationException>(() => projects.saveProject(Guid.NewGuid()));
            Assert.ThrowsAny<InvalidOperationException>(() => projects.getProject(Guid.NewGuid()));
            Assert.ThrowsAny<InvalidOperationException>(() => projects.ProjectExists(Guid.NewGuid()));
            Assert.ThrowsAny<InvalidOperationException>(() => projects.saveUpdate(Guid.NewGuid(), Guid.NewGuid(), DateTime.UtcNow, "diff", user));
            Assert.ThrowsAny<InvalidOperationException>(() => projects.getRepositoryContent(DateTime.MinValue, DateTime.UtcNow));

            // Five failing calls must add up to five closes, the same as in the portfolio test.
            Assert.Equal(5, source.CountOf("Close"));
        }
    }
}
