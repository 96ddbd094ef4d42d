/*
 * Checks UnitConverter against its embedded unit table: every unit type except None has at least
 * two units, conversions work by abbreviation or by list index, and unknown units give 0. The
 * factors parse the same under cultures with different decimal separators.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class UnitConverterTests
    {
        [Fact]
        public void U6_ConvertsThroughTheEmbeddedUnitTable()
        {
            var uc = new UnitConverter();

            var types = uc.GetConvertUnitTypes();
            Assert.Equal(Enum.GetValues(typeof(eUnitType)).Cast<eUnitType>().Where(t => t != eUnitType.None), types.Keys.OrderBy(t => t));
            // Assert.All checks every type has at least two units, so any type can convert between
            // two of them.
            Assert.All(types.Keys, t => Assert.True(uc.GetConvertUnits(t).Count >= 2));
            Assert.Empty(uc.GetConvertUnits(eUnitType.None));

            // Units are found by abbreviation without regard to case, so "M" finds the metre: 2.5
            // km = 2500 m.
            Assert.Equal(2500m, uc.ConvertValue(eUnitType.Length, "km", "M", 2.5m));
            Assert.Equal(1000m, uc.ConvertValue(eUnitType.Weight, "mg", "[mcr]g", 1m));
            // A unit that does not exist in that type gives 0 rather than an exception.
            Assert.Equal(0m, uc.ConvertValue(eUnitType.Weight, "mg", "furlong", 1m));
            var volume = uc.GetConvertUnits(eUnitType.Volume);
            int l = volume.FindIndex(u => u.Abreviatura == "L"), ml = volume.FindIndex(u => u.Abreviatura == "mL");
            // The int overload takes positions in the GetConvertUnits list: 1.5 L = 1500 mL.
            Assert.Equal(1500m, uc.ConvertValue(eUnitType.Volume, l, ml, 1.5m));
            Assert.Equal("μm", uc.GetConvertUnits(eUnitType.Length).Single(u => u.Code == "Micrometer").AbreviaturaLegivel);
            // "ml" matches the unit written "mL", and only Volume has it.
            Assert.Equal(eUnitType.Volume, Assert.Single(uc.GetConvertUnitTypes("ml")).Key);

            // The factors are written with a decimal comma, read the same under a culture that uses one
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-PT");
                // A new converter is made after each culture switch so the table is read under
                // that culture. In both cultures 1 in gives 0.0254 m.
                Assert.Equal(0.0254m, new UnitConverter().ConvertValue(eUnitType.Length, "in", "m", 1m));
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal(0.0254m, new UnitConverter().ConvertValue(eUnitType.Length, "in", "m", 1m));
            }
            finally
            {
                // The culture is restored in finally so later tests on this thread keep the
                // original one.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
