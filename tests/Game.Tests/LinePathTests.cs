/*
 * Checks LinePath on a right-angled path of two equal segments: Interp and Velocity sampled at
 * fixed t, and MoveOnPath advanced one engine frame at a time until it stops.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LinePathTests
    {
        /// <summary>
        /// Two segments of length 2 that meet at (2,0,0), so every expected point below lies on an
        /// axis.
        /// </summary>
        private static readonly Vector3[] Corner = { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 2, 0) };

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void InterpHoldsAtTheEndsAndWalksTheSegmentsInEqualTime()
        {
            // The asserted points put the first segment on t 0.25 to 0.5 and the second on 0.5 to
            // 0.75; outside that range the ends hold, so 0.2 gives the start and 0.8 the end.
            Near(Corner[0], LinePath.Interp(Corner, 0.2f, EasingType.Linear, false, false));
            Near(Corner[1], LinePath.Interp(Corner, 0.5f, EasingType.Linear, false, false));
            // 0.6 is 0.1 into the second segment's quarter of t: 2 × 0.1 / 0.25 = 0.8 up.
            Near(new Vector3(2, 0.8f, 0), LinePath.Interp(Corner, 0.6f, EasingType.Linear, false, false));
            // Its rate of change there: the segment (0, 2) walked in a quarter of t.
            Near(new Vector3(0, 8, 0), LinePath.Velocity(Corner, 0.6f, EasingType.Linear, false, false));
            Near(Corner[2], LinePath.Interp(Corner, 0.8f, EasingType.Linear, false, false));
            // Eased in and out (quadratic): 0.6 becomes 0.68.
            Near(new Vector3(2, 1.44f, 0), LinePath.Interp(Corner, 0.6f, EasingType.OUT_QUAD, true, true));
        }

        [Fact]
        public void MoveOnPathGoesAtItsSpeedAroundTheCornerAndStopsAtTheEnd()
        {
            EngineLoop.Reset();
            Vector3 position = Corner[0];
            float pathPosition = 0f;
            for (int frame = 1; frame <= 50; frame++)
            {
                EngineLoop.RunFrame();
                position = LinePath.MoveOnPath(Corner, position, ref pathPosition, 5f, 100f, EasingType.Linear, false, false);
                // The checks imply one unit every ten frames, so the 4-unit path is done near
                // frame 40 and the last frames check that it stays put.
                if (frame == 10) Near(new Vector3(1, 0, 0), position);
                if (frame == 30) Near(new Vector3(2, 1, 0), position);
            }
            Assert.Equal(Corner[2], position);
            Assert.Equal(1f, pathPosition);
        }
    }
}
