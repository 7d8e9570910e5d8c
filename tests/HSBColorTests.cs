/*
 * Checks HSBColor.ToColor at brightness 1 and alpha 0.5: no saturation gives white, and full
 * saturation gives red, green and blue at hues 0, 1/3 and 2/3.
 */
using UnityEngine;
using Xunit;

public class HSBColorTests
{
    [Theory]
    [InlineData(0.4f, 0, 1, 1, 1)]
    [InlineData(0, 1, 1, 0, 0)]
    [InlineData(1 / 3f, 1, 0, 1, 0)]
    [InlineData(2 / 3f, 1, 0, 0, 1)]
    public void ToColorGivesWhiteAtNoSaturationAndThePrimariesAtTheirHues(float h, float s, float r, float g, float b)
    {
        Color c = HSBColor.ToColor(new HSBColor(h, s, 1, 0.5f));

        Assert.Equal(new[] { r, g, b, 0.5f }, new[] { c.r, c.g, c.b, c.a }, (x, y) => System.Math.Abs(x - y) < 1e-5);
    }
}
