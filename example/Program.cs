// Does a COM client's part with the real KNmRBoni. Arguments: host port user [sql]
using System;
using KNmRBoniBD;

namespace Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            // The first two arguments name the server; with fewer than three arguments the
            // indexing on the login line throws before any login is sent.
            var bridge = new KNmRBoni();
            bridge.Set_Appserver(args[0], args[1]);
            object salida;
            string error;
            int resultado = bridge.ProgramLogin(new object[] { args[2] }, out salida, out error);
            Console.WriteLine(resultado + " " + error);
            // A nonzero result means a refused login, whose text was printed above, and the calls
            // below need a logged-in session.
            if (resultado != 0)
                return;
            Console.WriteLine(bridge.BuscarFechaServidor());
            if (args.Length > 3)
            {
                bridge.EjecutarSQL(new object[] { args[3] }, out salida, out error);
                // The cells come back flattened row by row, so SELECT a, b over two rows prints
                // four values.
                Console.WriteLine(string.Join(" ", (object[])salida));
            }
            Console.WriteLine(bridge.AS_GetProviderNames());
            bridge.Dispose();
        }
    }
}
