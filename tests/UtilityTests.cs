/*
 * Checks each Utility helper against a worked value: easing curves, angle wrapping and cones,
 * projections, the closest point on a line, ratios, random strings and an MD5 digest.
 */
using UnityEngine;
using Xunit;

public class UtilityTests
{
    [Fact]
    public void HelpersComputeWhatTheirNamesSay()
    {
        // With t 0.5, easeIn gives 10·(1−cos 45°) and easeOut gives 10·sin 45°. The bell curve
        // peaks at t 0.5.
        Assert.Equal(2.929f, Utility.easeIn(0, 10, 0.5f), 3);
        Assert.Equal(7.071f, Utility.easeOut(0, 10, 0.5f), 3);
        Assert.Equal(10, Utility.easeBellCurve(0, 10, 0.5f), 4);
        Assert.Equal(270, Utility.directionToAngle(new Vector2(1, 0)), 3);
        Assert.Equal(350, Utility.clampAngle(-10), 3);
        Assert.Equal(-10, Utility.clampAngleOffset(350), 3);
        // 10 lies 20 degrees from 350 across the wrap, inside a 30-degree cone. 90 lies outside
        // it.
        Assert.True(Utility.angleInCone(10, 350, 30));
        Assert.False(Utility.angleInCone(90, 350, 30));
        Assert.Equal(90, Utility.directionYaw(Vector3.zero, new Vector3(2, 0, 0)), 3);
        Assert.Equal(90, Utility.angleBetweenDirections(Vector3.forward, Vector3.up), 3);
        Assert.Equal(new Vector3(0, 0, 2), Utility.projection(Vector3.zero, 0, 0, 2));
        Assert.Equal(new Vector3(1, 0, 0), Utility.projectionTranslate(Vector3.zero, Vector3.forward, new Vector3(1, 0, 0)));
        // A point above the segment projects onto it at (1, 0, 0). A point before the segment's
        // start clamps to the start.
        Assert.Equal(new Vector3(1, 0, 0), Utility.lineClosestPoint(Vector3.zero, new Vector3(2, 0, 0), new Vector3(1, 5, 0)));
        Assert.Equal(Vector3.zero, Utility.lineClosestPoint(Vector3.zero, new Vector3(2, 0, 0), new Vector3(-1, 5, 0)));
        Assert.Equal(0.5f, Utility.ratio(5, 0, 10));
        Assert.Equal(1, Utility.ratioClamped(20, 0, 10));
        Assert.Equal(new Vector3(270, 0, 0), Utility.directionToEuler(Vector3.up));
        Assert.Matches("^[0-9a-zA-Z]{12}$", Utility.randHash(12));
        Assert.Equal(7, Utility.randString(7).Length);
        // The lowercase hex MD5 digest of "abc".
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utility.md5("abc"));
    }
}
