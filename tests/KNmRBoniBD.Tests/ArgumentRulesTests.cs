using System;
using KNmRBoniBD;
using Xunit;

namespace KNmRBoniBD.Tests
{
    /// <summary>Rules of KNmRBoni that hold before any call reaches the server.</summary>
    public class ArgumentRulesTests
    {
        [Fact]
        public void ValuesThatAreNeitherDBNullNorArraysFailTheCastBeforeTheTry()
        {
            var bridge = new KNmRBoni();
            object salida;
            Assert.Throws<InvalidCastException>(() => bridge.AS_DataRequest("clientes", "x"));
            Assert.Throws<InvalidCastException>(() => bridge.Generic(5, out salida));
        }
    }
}
