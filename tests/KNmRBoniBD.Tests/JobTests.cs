using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmRBoniBD.Tests
{
    /// <summary>One test for each job, through KNmRBoni as a COM client calls it.</summary>
    public class JobTests : IDisposable
    {
        readonly StandIn server = new StandIn();
        object salida;
        string error;

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// Fails the test on a nonzero result, so statements passed here must succeed; error is
        /// read only where EjecutarSQL is called directly.
        /// </summary>
        object[] Sql(KNmRBoni bridge, params object[] statement)
        {
            Assert.Equal(0, bridge.EjecutarSQL(statement, out salida, out error));
            return (object[])salida;
        }

        [Fact]
        public void ProgramLoginLogsIn()
        {
            // Connect with an empty user gets a refused login, so this ProgramLogin is the
            // session's first accepted one.
            var bridge = server.Connect("");
            Assert.Equal(0, bridge.ProgramLogin(new object[] { "ana" }, out salida, out error));
            Assert.Equal(new object[] { "ana" }, salida);
        }

        [Fact]
        public void BuscarFechaServidorReadsTheServersDate()
        {
            var fecha = server.Connect("ana").BuscarFechaServidor();
            Assert.InRange(fecha, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void EjecutarSQLRunsStatementsAndReturnsTheErrorOfABadOne()
        {
            var bridge = server.Connect("ana");
            Sql(bridge, "CREATE TABLE t(a, b)");
            // The values after the statement fill its ? parameters in order, so 1 and 'a' make the
            // first row.
            Sql(bridge, "INSERT INTO t VALUES (?, ?), (3, 'c')", 1, "a");
            // SQLite returns integers as long, so the expected cells are 1L and 3L, flattened row
            // by row.
            Assert.Equal(new object[] { 1L, "a", 3L, "c" }, Sql(bridge, "SELECT a, b FROM t ORDER BY a"));
            // A bad statement returns 1 with SQLite's message in error instead of raising.
            Assert.Equal(1, bridge.EjecutarSQL(new object[] { "SELEC 1" }, out salida, out error));
            Assert.Contains("syntax error", error);
        }

        [Fact]
        public void ExecRemoteFunctionCallsAServerFunction()
        {
            Assert.Equal(0, server.Connect("ana").ExecRemoteFunction("max", new object[] { 3, 8 }, out salida, out error));
            Assert.Equal(new object[] { 8L }, salida);
        }

        [Fact]
        public void GenericSendsARequest()
        {
            Assert.Equal(2, server.Connect("ana").Generic(new object[] { "a", "b" }, out salida));
            Assert.Equal(new object[] { "a", "b" }, salida);
        }

        [Fact]
        public void AsignaEmpresaSetsTheSessionsCompany()
        {
            var bridge = server.Connect("ana");
            bridge.AsignaEmpresa(new object[] { "E01" });
            bridge.ActualizarSalidas("P1");
            Assert.Equal(new object[] { "E01" }, Sql(bridge, "SELECT empresa FROM salidas"));
        }

        [Fact]
        public void BuscarPathProgramaArregloFindsThePathsOfPrograms()
        {
            var bridge = server.Connect("ana");
            Sql(bridge, "INSERT INTO programas VALUES ('P1', '/p/uno'), ('P2', '/p/dos')");
            bridge.BuscarPathProgramaArreglo(new object[] { "P2", "PX", "P1" }, "", "", "ana", out salida);
            // Paths come back in the order they were asked for, and PX, which has no row, gives an
            // empty string.
            Assert.Equal(new object[] { "/p/dos", "", "/p/uno" }, salida);
        }

        [Fact]
        public void ActualizarSalidasRecordsTheProgramsLeft()
        {
            var bridge = server.Connect("ana");
            bridge.ActualizarSalidas("P1");
            bridge.ActualizarSalidas("P2");
            Assert.Equal(new object[] { "ana", "P1", "ana", "P2" }, Sql(bridge, "SELECT usuario, programa FROM salidas"));
        }

        [Fact]
        public void GenerarRMTGeneratesAnRMT()
        {
            Assert.Equal(2, server.Connect("ana").GenerarRMT(new object[] { "R1", 2 }));
        }

        [Fact]
        public void ProgresoAsksForProgress()
        {
            Assert.Equal(0, server.Connect("ana").Progreso(new object[] { "R1", 50 }, out salida, out error));
            Assert.Equal(new object[] { "R1", 50 }, salida);
            Assert.Equal("", error);
        }

        [Fact]
        public void ProvidersReadData()
        {
            var bridge = server.Connect("ana");
            Sql(bridge, "CREATE TABLE clientes(id, nombre)");
            Sql(bridge, "INSERT INTO clientes VALUES (1, 'ana'), (2, 'luis')");
            object owner = null, parametros = DBNull.Value;
            int registros;
            // The two tables that AppServerHost.Start creates come first, then clientes, in the
            // order they were created.
            Assert.Equal("programas,salidas,clientes", bridge.AS_GetProviderNames());
            Assert.Equal("id,nombre", bridge.AS_GetParams("clientes", ref owner));
            // A Count of -1 keeps every row, so registros is 2 and the XML packet holds both
            // names.
            var paquete = (string)bridge.AS_GetRecords("clientes", -1, out registros, 0, null, ref parametros, ref owner);
            Assert.Equal(2, registros);
            Assert.Contains("luis", paquete);
            // The DBNull sent as Params comes back through the ref argument as an empty string.
            Assert.Equal("", parametros);
            var fila = (string)bridge.AS_RowRequest("clientes", 2, 0, ref owner);
            Assert.Contains("luis", fila);
            // Row 2 asks for rowid 2, the second row inserted, so only luis is in the packet.
            Assert.DoesNotContain("ana", fila);
            Assert.Equal("x", bridge.AS_DataRequest("clientes", new object[] { "x", "y" }));
        }

        [Fact]
        public void ProvidersWriteData()
        {
            var bridge = server.Connect("ana");
            Sql(bridge, "CREATE TABLE clientes(id, nombre)");
            object owner = null, parametros = DBNull.Value;
            int registros, errores;
            var delta = bridge.AS_GetRecords("clientes", -1, out registros, 0,
                "SELECT 1 AS id, 'ana' AS nombre UNION ALL SELECT 2, 'luis'", ref parametros, ref owner);
            Assert.Equal(DBNull.Value, bridge.AS_ApplyUpdates("clientes", delta, 0, out errores, ref owner));
            Assert.Equal(0, errores);
            object id = 1;
            // id is a single value, and the bridge sends it as one parameter, so only the row with
            // id 1 is deleted.
            bridge.AS_Execute("clientes", "DELETE FROM clientes WHERE id = ?", ref id, ref owner);
            Assert.Equal(new object[] { "luis" }, Sql(bridge, "SELECT nombre FROM clientes"));
        }

        [Fact]
        public void DisposeClosesTheConnection()
        {
            var bridge = server.Connect("ana");
            bridge.Dispose();
            Assert.Throws<COMException>(() => bridge.BuscarFechaServidor());
        }
    }
}
