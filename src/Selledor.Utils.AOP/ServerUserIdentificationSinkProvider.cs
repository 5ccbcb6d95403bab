/*
 * Server counterpart of the client provider. CreateSink builds the next provider's sink first and
 * then wraps it in a ServerUserIdentificationSink. The configuration arguments are ignored, and
 * GetChannelData adds nothing to the channel data.
 */
using System.Collections;

using System.Runtime.Remoting.Channels;

namespace Selledor.Utils.AOP
{
    public class ServerUserIdentificationSinkProvider : IServerChannelSinkProvider
    {

        public ServerUserIdentificationSinkProvider(IDictionary properties, ICollection providerData)
        {
            return;
        }

        public void GetChannelData(IChannelDataStore channelData)
        {
        }

        IServerChannelSinkProvider next2;

        public IServerChannelSink CreateSink(IChannelReceiver channel1)
        {
            IServerChannelSink nextSink = null;

            // A Next provider is required here, because the sink created below forwards every
            // message to its next sink.
            if (next2 != null)
            {
                nextSink = next2.CreateSink(channel1);
            }

            return new ServerUserIdentificationSink(nextSink);
        }

        public IServerChannelSinkProvider Next
        {
            get { return next2; }
            set { next2 = value; }
        }
    }
}
