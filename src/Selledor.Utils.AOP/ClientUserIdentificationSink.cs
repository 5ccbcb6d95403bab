/*
 * Adds the caller's Windows identity to every .NET Remoting request. It writes the current user's
 * SID string into the transport headers and then passes the call on to the next client sink. Both
 * the synchronous and asynchronous request paths add the header, so the server receives the
 * identity whichever way the call is made. Responses pass through unchanged.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;

namespace Selledor.Utils.AOP
{
    /// <summary>
    /// Client channel sink, placed after the formatter, that sends the SID of the current Windows
    /// user in the request header ServerUserIdentificationSink reads.
    /// </summary>
    public class ClientUserIdentificationSink : BaseChannelSinkWithProperties, IClientChannelSink
    {
        /// <summary>
        /// The sink after this one in the chain, to which every call is forwarded.
        /// </summary>
        private IClientChannelSink nextSink;

        public ClientUserIdentificationSink(IClientChannelSink nextSink)
        {
            this.nextSink = nextSink;
        }

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
            out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            // The header must be in place before forwarding, because the sinks further down send
            // the headers they are given.
            AddUserSid(requestHeaders);
            nextSink.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            AddUserSid(headers);
            nextSink.AsyncProcessRequest(sinkStack, msg, headers, stream);
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
        {
            // Hands the response on to the sink stack unchanged.
            sinkStack.AsyncProcessResponse(headers, stream);
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
        {
            // Returning null tells the formatter that this sink supplies no stream, so the
            // formatter serializes into one of its own.
            return null;
        }

        public IClientChannelSink NextChannelSink
        {
            get { return nextSink; }
        }

        private static void AddUserSid(ITransportHeaders headers)
        {
            SecurityIdentifier sid;
            try
            {
                sid = WindowsIdentity.GetCurrent().User;
            }
            catch (NotImplementedException)
            {
                // Mono has no Windows SIDs: the call goes unidentified.
                return;
            }

            // A null SID leaves the header unset, so the call arrives unidentified, just as on
            // Mono.
            if (sid != null)
                headers[RemoteClientUserProvider.REQUEST_HEADER_PROPERTY_NAME] = sid.Value;
        }
    }
}
