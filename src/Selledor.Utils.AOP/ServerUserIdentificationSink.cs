/*
 * Server-side remoting sink that reads the caller's user SID string from the message's logical
 * call context, or from the transport headers when the call context carries no data. It stores the
 * SID as a SecurityIdentifier in the log4net ThreadContext under the provider's property name, so
 * code later on this thread can find the caller. It then pushes itself onto the sink stack and
 * forwards the message to the next sink. Responses pass through it unchanged.
 */
using AopAlliance.Intercept;
using log4net;
using SelleDor.Baseline.Security.Common;

using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;
using System.Security.Principal;

namespace Selledor.Utils.AOP
{
	public class ServerUserIdentificationSink : BaseChannelObjectWithProperties, IServerChannelSink
	{
		
		IServerChannelSink nextSink2;

		public ServerUserIdentificationSink(IServerChannelSink localNextSink)
		{
			this.nextSink2 = localNextSink;
		}

		public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream,
			out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
            string currentUser = null;

            LogicalCallContext lcc;

            // Any failure during lookup, such as a missing or null call context, is swallowed and
            // leaves currentUser null.
            try
            {   // try to get user identity from the context header.
                lcc = (LogicalCallContext)requestMsg.Properties["__CallContext"];

                // HasInfo is false when the call context holds no data, so in that case the SID is
                // looked for in the transport headers instead.
                if (lcc.HasInfo)
                {
                    currentUser = (string)lcc.GetData(RemoteClientUserProvider.REQUEST_HEADER_PROPERTY_NAME);
                }
                else
                {   // try to get user identity from incoming request header. 
                    currentUser = (string)requestHeaders[RemoteClientUserProvider.REQUEST_HEADER_PROPERTY_NAME];
                }
            }
            catch { }

            try
            {
                // The SecurityIdentifier constructor throws on a null or malformed string, so the
                // catch below also handles every request that has no usable SID.
                ThreadContext.Properties[RemoteClientUserProvider.THREAD_CONTEXT_PROPERTY_NAME] = new SecurityIdentifier(currentUser);
            }
            catch
            {
                // A call without a SID must not run as the earlier caller this thread served.
                ThreadContext.Properties.Remove(RemoteClientUserProvider.THREAD_CONTEXT_PROPERTY_NAME);
            }
            

            // The sink registers itself with null state before forwarding, so the stack can route
            // the response back through this sink later.
            sinkStack.Push(this, null);

            ServerProcessing returnValue = this.nextSink2.ProcessMessage (sinkStack, requestMsg,requestHeaders, requestStream, out responseMsg,out responseHeaders, out responseStream);

            // Complete and OneWay mean the next sink has already finished, so this sink leaves the
            // stack. Async keeps it stored so the later reply reaches AsyncProcessResponse.
            switch(returnValue)
            {
                case ServerProcessing.Complete: 
                    sinkStack.Pop(this);
                    break;

                case ServerProcessing.OneWay:
                    sinkStack.Pop(this);
                    break;

                case ServerProcessing.Async: 
                    sinkStack.Store(this, null);
                    break;
            }


            return returnValue;
		}

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream1)
        {
            // Passes the asynchronous response on unchanged to the next sink in the response
            // stack.
            sinkStack.AsyncProcessResponse(msg, headers, stream1);
        }

		public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
		{
			// Returning null means this sink supplies no response stream of its own.
			return(null);
		}

        public IServerChannelSink NextChannelSink
        {
            get { return this.nextSink2; }
        }
	}
}
