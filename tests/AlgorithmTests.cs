/*
 * Checks what individual labeling algorithms produce when run through LabelerTests.Run on point
 * features built here or by LabelerTests.Crowded. The tests assert label counts, the absence of
 * overlaps, and where each box sits relative to its point.
 */
using System.Collections.Generic;
using System.Drawing;
using PointLabeler;
using Xunit;
using static LabelerTests;

public class AlgorithmTests
{
    /// <summary>
    /// True when the point lies on an edge of its label's box: a horizontal offset of 0 or the full
    /// width, or a vertical offset of 0 or the full height.
    /// </summary>
    static bool OnEdge(PointLabeler.Label l)
    {
        double h = l.getOffsetHorizontal(), v = l.getOffsetVertical();
        return h == 0 || h == l.getWidth() || v == 0 || v == l.getHeight();
    }

    [Fact]
    public void ForceDirectedEndsOnSlidingEdgesWithoutOverlaps()
    {
        Solution s = Run(0, Crowded());
        AssertNoOverlap(s);
        // Twenty crowded points can't all be labeled, so the run must place at least 8 and at most
        // 19.
        Assert.InRange(s.countLabeledCities(), 8, 19);
        foreach (PointLabeler.Label l in s.getLabels()) Assert.True(l.getUnplacable() || OnEdge(l));
    }

    [Fact]
    public void LeftmostPlacesAllThatFitAndNeverOverlaps()
    {
        // four labels fit around one point only at its four corners
        List<PointFeature> features = new List<PointFeature> { Point(5, 5), Point(5, 5), Point(5, 5), Point(5, 5) };
        Solution s = Run(3, features);
        Assert.Equal(4, s.countLabeledCities());
        Assert.False(s.existsOverlapping());

        s = Run(3, Crowded());
        AssertNoOverlap(s);
        foreach (PointLabeler.Label l in s.getLabels()) Assert.True(l.getUnplacable() || OnEdge(l));
    }

    [Fact]
    public void CornerAndRandomPlacement()
    {
        // Top Left: every box ends at its point, above and left of it
        Solution s = Run(6, new List<PointFeature> { Point(0, 0), Point(10, 0) });
        foreach (PointLabeler.Label l in s.getLabels())
        {
            // With width 2, the box's x is the point's x minus the width, and its y equals the
            // point's y; for the second point that gives x = 10 - 2 = 8.
            Assert.Equal(l.getNode().getX(), l.getRectangle().x + l.getWidth());
            Assert.Equal(l.getNode().getY(), l.getRectangle().y);
        }
        s = Run(4, Crowded());
        AssertNoOverlap(s);
        Assert.True(s.countUnlabeledCities() > 0);
        foreach (PointLabeler.Label l in s.getLabels())
            Assert.True(l.isTopLeft() || l.isTopRight() || l.isBottomLeft() || l.isBottomRight());
    }

    [Fact]
    public void ResizeLowersTheSizeAndBoxOfAnOverlappingLabel()
    {
        // ratioWidth and ratioHeight are static, so setting them to 0.05 applies to this run; w
        // and h are the measured size of "Label" in Arial 10, scaled by that ratio.
        PFLPApp.ratioWidth = PFLPApp.ratioHeight = 0.05;
        SizeF box;
        using (TextMeasurer m = new TextMeasurer())
        using (Font font = new Font("Arial", 10))
            box = m.MeasureString("Label", font);
        double w = box.Width * 0.05, h = box.Height * 0.05;
        List<PointFeature> features = new List<PointFeature>();
        // Spacing of 0.75 w by 0.8 h puts the points closer than a box is wide or high, so placing
        // labels needs some shrunk below size 10 and width w; the asserts also forbid any size
        // under 5.
        for (int i = 0; i < 20; i++)
            features.Add(new PointFeature(i % 5 * 0.75 * w, i / 5 * 0.8 * h, 1, "Label", w, h, "Arial", 10));
        Solution s = Run(5, features);
        AssertNoOverlap(s);
        Assert.Contains(s.getLabels(), l => !l.getUnplacable() && l.getNode().getSize() < 10 && l.getWidth() < w);
        foreach (PointLabeler.Label l in s.getLabels())
            Assert.True(l.getNode().getSize() >= 5 && l.getWidth() <= w);
    }
}
