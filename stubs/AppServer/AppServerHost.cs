// Stand-in for the app server, not the server: it hosts AppServerService where KNmRBoni's channel
// looks for it, and keeps the one SQLite database in memory that all its sessions share.
using System;
using System.ServiceModel;
using System.Threading;
using KNmRBoniBD.ServiceReference;
using Mono.Data.Sqlite;

namespace AppServer
{
    public class AppServerHost : ServiceHost
    {
        public readonly SqliteConnection Database = new SqliteConnection("Data Source=:memory:");

        AppServerHost() : base(typeof(AppServerService)) { }

        /// <summary>Opens the stand-in at net.tcp://localhost:{port}/IAppServerService.</summary>
        public static AppServerHost Start(int port)
        {
            var host = new AppServerHost();
            host.Database.Open();
            using (var command = new SqliteCommand("CREATE TABLE programas(codigo, ruta); CREATE TABLE salidas(empresa, usuario, programa, fecha)", host.Database))
                command.ExecuteNonQuery();
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/IAppServerService");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("AppServer stand-in listening on net.tcp://localhost:" + args[0] + "/IAppServerService");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
