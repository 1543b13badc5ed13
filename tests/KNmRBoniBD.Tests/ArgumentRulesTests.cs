/*
 * Checks how KNmRBoni turns the single object a COM client passes into the array the contract
 * takes. A plain value that is neither DBNull nor an array throws InvalidCastException, and DBNull
 * is sent as a one-element array holding an empty string.
 */
using System;
using KNmRBoniBD;
using Xunit;

namespace KNmRBoniBD.Tests
{
    /// <summary>How KNmRBoni turns a COM client's values into the arrays that the contract takes.</summary>
    public class ArgumentRulesTests
    {
        [Fact]
        public void ValuesThatAreNeitherDBNullNorArraysFailTheCastBeforeTheTry()
        {
            var bridge = new KNmRBoni();
            object salida;
            // No StandIn is started in this test, so the exception has to come from the cast
            // before any call is sent.
            Assert.Throws<InvalidCastException>(() => bridge.AS_DataRequest("clientes", "x"));
            Assert.Throws<InvalidCastException>(() => bridge.Generic(5, out salida));
        }

        [Fact]
        public void DBNullIsSentAsOneEmptyString()
        {
            using (var server = new StandIn())
            {
                var bridge = server.Connect("ana");
                object salida;
                Assert.Equal("", bridge.AS_DataRequest("clientes", DBNull.Value));
                Assert.Equal(1, bridge.Generic(DBNull.Value, out salida));
                Assert.Equal(new object[] { "" }, salida);
            }
        }
    }
}
