/*
 * Helpers shared with AlgorithmTests, plus direct tests of the labeling model: box corners in map
 * orientation, neighbour detection, overlap counts and lookups, the semaphore and the solution
 * dump. Run drives PFLPApp through the same sequence of static calls as the pane, waits until it
 * is no longer busy, then reads the static solution. Because that static state is shared, the
 * assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using PointLabeler;
using PointLabeler.search;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LabelerTests
{
    internal static PointFeature Point(double x, double y, double w = 2, double h = 1)
    {
        // Each feature gets priority 1, font Arial 8 and a text built from its coordinates;
        // Point(1.234, 2) gives "P1.234_2".
        return new PointFeature(x, y, 1, "P" + x + "_" + y, w, h, "Arial", 8);
    }

    /// <summary>A 5 by 4 grid of points closer than their labels are wide.</summary>
    internal static List<PointFeature> Crowded()
    {
        List<PointFeature> features = new List<PointFeature>();
        // i % 5 picks a column 1.5 apart and i / 5 a row 0.8 apart, so i = 7 sits at (3, 0.8); the
        // default 2 by 1 labels are wider and higher than that spacing.
        for (int i = 0; i < 20; i++) features.Add(Point(i % 5 * 1.5, i / 5 * 0.8));
        return features;
    }

    /// <summary>Runs an algorithm the way Daltatra_Pane.btnStart_Click does.</summary>
    internal static Solution Run(int algorithm, List<PointFeature> features)
    {
        PFLPApp.registerAlgorithms();
        PFLPApp.onAlgorithmChanged(algorithm);
        PFLPApp.onCreateInstanceFromList(features, "New solution");
        PFLPApp.setOptionPointSelection(true);
        PFLPApp.onStartAlgorithm();
        while (PFLPApp.isBusy()) Thread.Sleep(10);
        return PFLPApp.solution;
    }

    internal static void AssertNoOverlap(Solution s)
    {
        Assert.False(s.existsOverlapping());
        // Every label must be counted exactly once, as labeled or unlabeled.
        Assert.Equal(s.size(), s.countLabeledCities() + s.countUnlabeledCities());
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void CrowdedInstanceEndsWithoutOverlaps(int algorithm)
    {
        Solution s = Run(algorithm, Crowded());
        Assert.Equal(20, s.size());
        AssertNoOverlap(s);
        Assert.True(s.countLabeledCities() > 0);
    }

    [Fact]
    public void CornersAreInMapOrientationAndFixedLabelsStay()
    {
        Label l = new Label(Point(10, 20, 4, 2), 0);
        // A new label is centred on its point: 10 - 4/2 = 8 and 20 - 2/2 = 19.
        Assert.Equal(8, l.getTopleft().x);
        Assert.Equal(19, l.getTopleft().y);
        l.moveTo(Label.TOPLEFT);      // above and left of the point
        Assert.True(l.isTopLeft());
        // y grows upward: a top corner keeps the box's y at the point's 20, a bottom corner lowers
        // it by the height to 18, and a left corner shifts x by the width to 6.
        Assert.Equal(6, l.getRectangle().x);
        Assert.Equal(20, l.getRectangle().y);
        l.moveTo(Label.TOPRIGHT);
        Assert.True(l.isTopRight() && l.getTopleft().x == 10 && l.getTopleft().y == 20);
        l.moveTo(Label.BOTTOMLEFT);
        Assert.True(l.isBottomLeft() && l.getTopleft().x == 6 && l.getTopleft().y == 18);
        l.moveTo(Label.BOTTOMRIGHT);
        Assert.True(l.isBottomRight() && l.getTopleft().x == 10 && l.getTopleft().y == 18);

        PointFeature f = Point(10, 20, 4, 2);
        // With priority -1, after moveTo and setUnplacable the label is still placable and its
        // offsets are still half its width and height, 2 and 1.
        f.setPriority(-1);
        Label fixedLabel = new Label(f, 1);
        fixedLabel.moveTo(Label.TOPLEFT);
        fixedLabel.setUnplacable(true);
        Assert.False(fixedLabel.getUnplacable());
        Assert.Equal(2, fixedLabel.getOffsetHorizontal());
        Assert.Equal(1, fixedLabel.getOffsetVertical());
    }

    [Fact]
    public void NeighboursAreThePointsWhoseLabelsCanMeet()
    {
        // widths 2, heights 1: dx <= 4 and dy <= 2 makes neighbours
        Solution s = new Solution(new Instance(new List<PointFeature> {
            Point(0, 0), Point(4, 2), Point(4.1, 0), Point(0, 2.1) }, "n"), false);
        Label[] l = s.getLabels();
        // Point 1 is within dx 4 and dy 2 of each other point, reaching both limits exactly for
        // point 0, while points 0, 2 and 3 miss one another by 0.1 in x or y.
        foreach (int i in new[] { 0, 2, 3 })
        {
            Assert.Equal(1, l[i].getNeighbours().size());
            foreach (Label n in l[i].getNeighbours()) Assert.Same(l[1], n);
        }
        Assert.Equal(3, l[1].getNeighbours().size());
    }

    [Fact]
    public void CountsLookupsAndCleanup()
    {
        // labels 6 by 5 on a row: 0 and 1 overlap, 1 and 2 touch, 3 is far away
        Solution s = new Solution(new Instance(new List<PointFeature> {
            Point(0, 0, 6, 5), Point(3, 0, 6, 5), Point(9, 0, 6, 5), Point(40, 0, 6, 5) }, "c"), false);
        Label[] l = s.getLabels();
        // At TOPRIGHT the boxes span x from 0 to 6, 3 to 9, 9 to 15 and 40 to 46; 0 and 1 overlap,
        // while 1 and 2 only share the edge x = 9, which doesIntersect does not count.
        foreach (Label x in l) x.moveTo(Label.TOPRIGHT);
        Assert.True(l[0].isOverlapping() && l[1].isOverlapping());
        Assert.False(l[1].doesIntersect(l[2]));
        Assert.Equal(2, s.countOverlappingCities());
        // Overlapping labels count as unlabeled, so only 2 and 3 are labeled; 0 and 1 tie with one
        // overlap each, and the most intersecting index returned is 0.
        Assert.Equal(2, s.countLabeledCities());
        Assert.Equal(2, s.countUnlabeledCities());
        Assert.Equal(0, s.getMostIntersectingLabelIndex());

        Assert.Same(l[0], s.findLabelByCoordinates(new Point2D(2.5, 4)));
        // (4, 4) lies in both overlapping boxes and the lookup returns label 1; (39, -1) lies just
        // outside label 3's box and still finds it.
        Assert.Same(l[1], s.findLabelByCoordinates(new Point2D(4, 4)));
        Assert.Same(l[3], s.findLabelByCoordinates(new Point2D(39, -1)));
        Assert.Null(s.findLabelByCoordinates(new Point2D(20, 20)));

        // Cleanup makes label 0 unplacable, which ends the only overlap, leaves three labeled and
        // drops label 0 from coordinate lookups.
        new HirschLabeling().cleanupSolution(s);
        Assert.True(l[0].getUnplacable());
        Assert.Equal(-1, s.getMostIntersectingLabelIndex());
        Assert.Equal(3, s.countLabeledCities());
        Assert.Null(s.findLabelByCoordinates(new Point2D(2.5, 4)));
    }

    [Fact]
    public void SemaphoreWakesEveryWaiterThatHasAPermit()
    {
        PointLabeler.Semaphore sem = new PointLabeler.Semaphore();
        List<Thread> waiters = new List<Thread>();
        for (int i = 0; i < 2; i++)
        {
            // Background threads keep a waiter that never wakes from holding the process open, and
            // Join with a 2-second limit turns that into a failed assert.
            waiters.Add(new Thread(sem.acquire) { IsBackground = true });
            waiters[i].Start();
        }
        Thread.Sleep(200);
        lock (sem) { sem.release(); sem.release(); }   // before the first woken waiter runs
        foreach (Thread t in waiters) Assert.True(t.Join(2000));
    }

    [Fact]
    public void DumpSolutionWritesOneLinePerLabel()
    {
        Solution s = new Solution(new Instance(new List<PointFeature> {
            Point(1.234, 2, 3, 1.5), Point(2, 2, 3, 1.5) }, "d"), false);
        // Only the first label is moved; the second keeps its centred box.
        s.getLabels()[0].moveTo(Label.TOPLEFT);
        string file = Path.GetTempFileName();
        s.dumpSolution(file);
        string[] lines = File.ReadAllText(file).Split('\n');
        // Each line holds the point rounded to two decimals, the width, the height, the quoted
        // text, the box's corner and a final 0; label 0's corner x is 1.234 - 3 = -1.766, written
        // -1.77, and label 1's corner is (2 - 1.5, 2 - 0.75).
        Assert.Equal("(1.23,2) 3 1.5 \"P1.234_2\" (-1.77,2) 0", lines[0]);
        Assert.Equal("(2,2) 3 1.5 \"P2_2\" (0.5,1.25) 0", lines[1]);
    }
}
