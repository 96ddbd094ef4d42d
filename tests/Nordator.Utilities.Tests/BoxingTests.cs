/*
 * Checks the value boxes: intBox clones are independent copies with value equality and matching
 * hash codes, and comparisons with null or a raw value hold up. doubleBox treats two NaN boxes as
 * equal, IBox exposes the value as object, and boolBox.Null2Bool maps a null box to a default.
 */
using Nordator.Utilities.Boxing;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class BoxingTests
    {
        [Fact]
        public void U11_BoxesAreMutableCloneableWithValueEquality()
        {
            var a = new intBox(5);
            var b = (intBox)a.Clone();
            Assert.True(a == b);
            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            b.Value = 6;
            Assert.Equal(5, a.Value);
            Assert.True(a != b);
            Assert.False(a.Equals(5));
            Assert.False(a == null);
            Assert.True((intBox)null == null);

            // For double itself NaN == NaN is false, but the boxes compare two NaN values as
            // equal.
            Assert.True(new doubleBox(double.NaN) == new doubleBox(double.NaN));
            Assert.False(new doubleBox(1.5).Equals(null));
            Assert.Equal(1.5, ((IBox)new doubleBox(1.5)).Value);

            Assert.True(boolBox.Null2Bool(new boolBox(true)));
            // Null2Bool gives false for null unless the second argument supplies another default.
            Assert.False(boolBox.Null2Bool(null));
            Assert.True(boolBox.Null2Bool(null, true));
        }
    }
}
