/*
 * Drives Daltatra_Pane through the host's start on the points.txt sample, setting its controls and
 * clicking its buttons, then checks the resulting Manifold labels, components and report text.
 * Each test opens its own form through Open, and Dispose closes it after the test. Modal dialogs
 * opened by the pane block the click that opened them. WithModals therefore runs the click under a
 * WinForms timer whose ticks still run inside the modal message loop. Each tick records the
 * caption of every new modal form and either closes it or hands it to the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Manifold.Interop;
using ManifoldHost;
using MellaRa;
using PointLabeler;
using Xunit;
using Label = Manifold.Interop.Label;

/// <summary>The pane as the start joins it, on documents that the start reads.</summary>
public class PaneTests : IDisposable
{
    private Document doc;
    private Form form;
    private Daltatra_Pane pane;

    private static Document Sample()
    {
        return Program.Read(new Manifold.Interop.Application(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "points.txt"));
    }

    private void Open(Document d)
    {
        doc = d;
        form = Program.Start(d);
        form.Show();
        // Start adds only the pane to the form, so the pane is the first control.
        pane = (Daltatra_Pane)form.Controls[0];
    }

    public void Dispose()
    {
        form.Close();
        form.Dispose();
    }

    private T Find<T>(string name) where T : Control
    {
        // Searches nested controls by name; indexing [0] throws if the pane has no such control.
        return (T)pane.Controls.Find(name, true)[0];
    }

    private List<Label> Labels()
    {
        return ((Labels)doc.ComponentSet["Points Labels"]).LabelSet;
    }

    private static bool AtPoint(Label l)
    {
        // Exact equality holds while a label is unmoved, since its constructor and the Geom setter
        // copy the centre into X and Y.
        return l.X == l.Link.Geom.Center.X && l.Y == l.Link.Geom.Center.Y;
    }

    /// <summary>Runs action while a timer hands each modal form that opens to handle, which
    /// closes it unless handle says it took care of it; returns the forms' captions.</summary>
    private static List<string> WithModals(Action action, Func<Form, bool> handle = null)
    {
        List<string> captions = new List<string>();
        HashSet<Form> seen = new HashSet<Form>();
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += delegate
        {
            // The list is copied because closing a form changes OpenForms during the loop; seen
            // keeps a form that handle left open from being reported again on later ticks.
            foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.Modal || !seen.Add(f)) continue;
                captions.Add(f.Text);
                // Closing a modal form ends its modal loop, which lets the blocked click return.
                if (handle == null || !handle(f)) f.Close();
            }
        };
        timer.Start();
        try { action(); }
        finally { timer.Dispose(); }
        return captions;
    }

    private List<string> Start(int algorithm, int scope = 0)
    {
        // Checks the first listed labels component, then sets the algorithm and scope by index
        // before clicking Start.
        Find<CheckedListBox>("cbxLabelComponents").SetItemChecked(0, true);
        Find<MyCombo>("cbxAlgorithm").SelectedIndex = algorithm;
        Find<MyCombo>("cbxScope").SelectedIndex = scope;
        return WithModals(() => Find<Button>("btnStart").PerformClick());
    }

    [Fact]
    public void LoadsDemoAndFollowsTheDocument()
    {
        Document d = Sample();
        Drawing roads = d.NewDrawing("Roads");
        roads.ObjectSet.Add(new Manifold.Interop.Object(ObjectType.line, new Geom(new Rect(0, 0, 10, 10))));
        d.NewLabels("Roads Labels", roads);
        Open(d);
        CheckedListBox list = Find<CheckedListBox>("cbxLabelComponents");
        // Roads Labels, whose drawing holds a line, is not listed; the list then grows when Cities
        // Labels is added and empties when the document is closed.
        Assert.Equal(new object[] { "Points Labels" }, list.Items.Cast<object>());
        Assert.Equal("Demo version", Find<System.Windows.Forms.Label>("lblVersion").Text);
        Assert.StartsWith("v", Find<System.Windows.Forms.Label>("lblAssemblyVersion").Text);

        // the demo refuses Simulated Annealing and the scope "Selected labels"
        MyCombo algorithms = Find<MyCombo>("cbxAlgorithm"), scopes = Find<MyCombo>("cbxScope");
        Assert.Equal(0, algorithms.SelectedIndex);
        algorithms.SelectedIndex = 3;
        algorithms.SelectedIndex = 1;
        // Choosing index 1 after 3 leaves 3 selected, so a refused choice keeps the previous
        // selection.
        Assert.Equal(3, algorithms.SelectedIndex);
        scopes.SelectedIndex = 1;
        Assert.Equal(0, scopes.SelectedIndex);

        d.NewLabels("Cities Labels", d.NewDrawing("Cities"));
        Assert.Equal(2, list.Items.Count);
        d.Close();
        Assert.Empty(list.Items);
    }

    [Fact]
    public void StartWithNoComponentCheckedWarnsAndChangesNothing()
    {
        Open(Sample());
        Assert.Equal(new[] { "Warning" }, WithModals(() => Find<Button>("btnStart").PerformClick()));
        Assert.All(Labels(), l => Assert.True(AtPoint(l)));
        // Only the Warning dialog opens, the labels stay on their points and the report stays
        // empty.
        Assert.Equal("", Find<RichTextBox>("rtbResults").Text);
    }

    [Fact]
    public void ForceDirectedMovesSelectsDrawsBoxesThenResetAndClear()
    {
        Open(Sample());
        Find<CheckBox>("cbSelectUnplaceable").Checked = true;
        Assert.Equal(new[] { "Information" }, Start(0));
        string report = Find<RichTextBox>("rtbResults").Text;
        Assert.Contains("Algorithm: Force Directed Labeling", report);
        Assert.Contains("Number of labels: 15", report);

        // the unplaced labels are selected and stay on their points; each placed one sits
        // in the middle of its own box, and no two boxes overlap
        List<Label> placed = Labels().Where(l => !l.IsSelected()).ToList();
        // With cbSelectUnplaceable checked, the unselected labels are exactly those the solution
        // counts as labeled.
        Assert.Equal(PFLPApp.solution.countLabeledCities(), placed.Count);
        Assert.InRange(placed.Count, 8, 14);
        Assert.All(Labels().Where(l => l.IsSelected()), l => Assert.True(AtPoint(l)));
        Assert.Contains(placed, l => !AtPoint(l));
        // The pane adds a "Bounding boxes" drawing holding one box per placed label.
        List<Rect> boxes = ((Drawing)doc.ComponentSet["Bounding boxes"]).ObjectSet.Select(o => o.Geom.Box).ToList();
        Assert.Equal(placed.Count, boxes.Count);
        foreach (Label l in placed)
            Assert.Contains(boxes, b => Math.Abs((b.XMin + b.XMax) / 2 - l.X) < 1e-9 && Math.Abs((b.YMin + b.YMax) / 2 - l.Y) < 1e-9);
        foreach (Rect a in boxes)
            foreach (Rect b in boxes.Where(b => b != a))
                Assert.False(Math.Min(a.XMax, b.XMax) - Math.Max(a.XMin, b.XMin) > 1e-9 && Math.Min(a.YMax, b.YMax) - Math.Max(a.YMin, b.YMin) > 1e-9);

        Find<Button>("btnReset").PerformClick();
        // Reset puts every label back on its point.
        Assert.All(Labels(), l => Assert.True(AtPoint(l)));
        Find<Button>("btnClearResults").PerformClick();
        Assert.Equal("", Find<RichTextBox>("rtbResults").Text);
    }

    [Fact]
    public void FixateUnselectedMovesOnlySelectedLabelsAndFixesTheScale()
    {
        Open(Sample());
        List<Label> all = Labels();
        all[0].Select(true);  // Southport, far from the others
        all[4].Select(true);
        Find<CheckBox>("cbFixate").Checked = true;
        // Algorithm index 9 with scope index 2 and cbFixate checked disables cbSelectUnplaceable,
        // moves label 0 right of and below its point, leaves the unselected labels on theirs and
        // sets FixedScale.
        Start(9, 2);
        Assert.False(Find<CheckBox>("cbSelectUnplaceable").Enabled);
        Assert.True(all[0].X > all[0].Link.Geom.Center.X && all[0].Y < all[0].Link.Geom.Center.Y);
        Assert.All(all.Where(l => !l.IsSelected()), l => Assert.True(AtPoint(l)));
        Assert.True(((Labels)doc.ComponentSet["Points Labels"]).FixedScale);
    }

    [Fact]
    public void ActivationRefusesAWrongSerialAndTheLicenceStaysDemo()
    {
        Open(Sample());
        string hashcode = null;
        // The link handler is private, so it is fetched by reflection and called with a null
        // sender and null arguments.
        MethodInfo buy = typeof(Daltatra_Pane).GetMethod("llBuy_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
        List<string> captions = WithModals(() => buy.Invoke(pane, new object[] { null, null }), f =>
        {
            // Returning false for any other form, such as the Activation message, lets the timer
            // close it.
            if (!(f is frmActivate)) return false;
            hashcode = f.Controls.Find("txtHashcode", true)[0].Text;
            f.Controls.Find("txtUsername", true)[0].Text = "someone@example.org";
            f.Controls.Find("txtSerial", true)[0].Text = "not a serial";
            // clicked after the timer's tick, so that the tick can close the message box
            f.BeginInvoke((Action)delegate
            {
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                // handle returned true for this form, so the timer won't close it and it is closed
                // here.
                f.Close();
            });
            return true;
        });
        Assert.Equal(new[] { "Activate Daltatra Point Labeler", "Activation" }, captions);
        // The activate form shows the application's SerialNumberHashHex, which in this host is the
        // MD5 of the machine name in hex.
        Assert.Equal(doc.Application.SerialNumberHashHex, hashcode);
        Assert.Equal("Demo version", Find<System.Windows.Forms.Label>("lblVersion").Text);
        MyCombo algorithms = Find<MyCombo>("cbxAlgorithm");
        algorithms.SelectedIndex = 2;
        // The demo also refuses algorithm index 2, leaving index 0 selected.
        Assert.Equal(0, algorithms.SelectedIndex);
    }
}
