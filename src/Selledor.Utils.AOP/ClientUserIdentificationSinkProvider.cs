/*
 * Builds the client side of a remoting sink chain. CreateSink first asks the next provider for its
 * sink and then wraps that sink in a ClientUserIdentificationSink, so this sink runs ahead of
 * every sink built further down the chain. Both constructors ignore their configuration arguments.
 */
using System.Collections;
using System.Runtime.Remoting.Channels;

namespace Selledor.Utils.AOP
{
    public class ClientUserIdentificationSinkProvider : IClientChannelSinkProvider
    {

        private IClientChannelSinkProvider next;

        public ClientUserIdentificationSinkProvider()
        {
            return;
        }

        public ClientUserIdentificationSinkProvider(IDictionary properties, ICollection providerData)
        {
            return;
        }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            IClientChannelSink nextSink = null;

            // When no Next provider is set, the new sink is given a null next sink and becomes the
            // last one in the chain.
            if (next != null)
            {
                nextSink = next.CreateSink(channel, url, remoteChannelData);
            }

            return new ClientUserIdentificationSink(nextSink);
        }


        public IClientChannelSinkProvider Next
        {
            get { return next; }
            set { next = value; }
        }
    }
}
