/*
 * Tests refused logins and sessions lost on the server, where StandIn.DropSessions aborts and
 * reopens the host with a fresh database. Some calls are expected to log in again and repeat
 * themselves, while Generic and writes raise COMException with an inactivity text instead.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmRBoniBD.Tests
{
    /// <summary>Logins, server faults and dropped sessions.</summary>
    public class SessionRulesTests : IDisposable
    {
        readonly StandIn server = new StandIn();
        object salida;
        string error;
        object owner;
        int registros;

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void ARefusedLoginReturnsOneAndLaterCallsRaiseTheServersFault()
        {
            var bridge = server.Connect("ana");
            Assert.Equal(1, bridge.ProgramLogin(new object[] { "" }, out salida, out error));
            Assert.Equal("Usuario no válido", error);
            bridge = server.Connect("");
            Assert.Contains("La sesión no ha iniciado", Assert.Throws<COMException>(() => bridge.GenerarRMT(new object[] { 1 })).Message);
            Assert.Contains("La sesión no ha iniciado", Assert.Throws<COMException>(() => bridge.AS_GetProviderNames()).Message);
        }

        [Fact]
        public void ADroppedSessionIsRecoveredWhereTheCallRetries()
        {
            var bridge = server.Connect("ana");
            server.DropSessions();
            // Progreso is expected to log in again and repeat itself, returning the echoed array.
            Assert.Equal(0, bridge.Progreso(new object[] { "R1", 50 }, out salida, out error));
            Assert.Equal(new object[] { "R1", 50 }, salida);
            server.DropSessions();
            object parametros = new object[] { 5 };
            // AS_GetRecords is repeated too: 5 fills the ?, the union gives two rows, and Params
            // comes back empty.
            bridge.AS_GetRecords("salidas", -1, out registros, 0, "SELECT ? UNION SELECT 6", ref parametros, ref owner);
            Assert.Equal(2, registros);
            Assert.Equal("", parametros);
        }

        [Fact]
        public void ADroppedSessionRaisesTheInactivityTextWhereTheCallDoesNotRetry()
        {
            var bridge = server.Connect("ana");
            server.DropSessions();
            var ex = Assert.Throws<COMException>(() => bridge.Generic(new object[] { "a" }, out salida));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
        }

        [Fact]
        public void AWriteIsNotSentAgainAfterADropButTheSessionIsRecovered()
        {
            var bridge = server.Connect("ana");
            object parametros = DBNull.Value;
            int errores;
            var delta = bridge.AS_GetRecords("salidas", -1, out registros, 0, "SELECT 'P1' AS programa", ref parametros, ref owner);
            server.DropSessions();
            // Writes are not repeated after a drop: this INSERT and the AS_ApplyUpdates below both
            // raise the inactivity text.
            var ex = Assert.Throws<COMException>(() => bridge.EjecutarSQL(new object[] { "INSERT INTO salidas(programa) VALUES ('P1')" }, out salida, out error));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
            server.DropSessions();
            ex = Assert.Throws<COMException>(() => bridge.AS_ApplyUpdates("salidas", delta, 0, out errores, ref owner));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
            // The session has been recovered by now, and the count of 0 shows that neither write
            // reached the new database.
            Assert.Equal(0, bridge.EjecutarSQL(new object[] { "SELECT count(*) FROM salidas" }, out salida, out error));
            Assert.Equal(new object[] { 0L }, salida);
        }

        [Fact]
        public void ARefusedReloginRaisesTheServersText()
        {
            var bridge = server.Connect("");
            server.DropSessions();
            var ex = Assert.Throws<COMException>(() => bridge.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal("Usuario no válido", ex.Message);
        }
    }
}
