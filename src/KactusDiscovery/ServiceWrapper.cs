using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Makes a channel of contract T to the app server at net.tcp://{valueA}:{valueB}/{name of T}.
    /// The binding has no security; the contract's session comes with the TCP transport.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }
    }
}
