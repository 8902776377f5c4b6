/*
 * Checks that Scaled maps 0 and 1023 onto Min and Max, and that 767 on -10..10 gives -10 + 20 ×
 * 767 / 1023 ≈ 4.9951.
 */
using Xunit;

namespace StoreAnalogValues002
{
    public class CADCParamsTests
    {
        [Fact]
        public void ScaledMapsTheReadingOntoMinToMax()
        {
            CADCParams o_params = new CADCParams(3);
            o_params.Min = -10;
            o_params.Max = 10;

            o_params.Value = 0;
            Assert.Equal(-10f, o_params.Scaled, 4);
            o_params.Value = 1023;
            Assert.Equal(10f, o_params.Scaled, 4);
            o_params.Value = 767;
            Assert.Equal(4.9951f, o_params.Scaled, 3);
        }
    }
}
