using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Makes a channel of contract T to the app server at net.tcp://{host}:{port}/{name of T}.
    /// The binding has no security; the contract's session comes with the TCP transport.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string host, string port)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }
    }
}
