/*
 * Runs a point-label placement tool for Manifold drawings from a docked pane. Manifold document,
 * component and window events keep the active window, document and component set current, and they
 * refill the list of label components that can be placed. On Start, the checked components' labels
 * are measured and turned into point features. These go to the PFLPApp solver, which is polled
 * until it finishes or the user cancels. The solved rectangles are then written back to the
 * labels, in the same order they were sent. Licensing state set when the add-in loads limits which
 * algorithms and scopes can be chosen and how many labels are sent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Manifold.Interop;
using Manifold.Interop.Scripts;
using PointLabeler;
using Label = Manifold.Interop.Label;

namespace MellaRa
{
    public partial class Daltatra_Pane : UserControl, IEventsConnection
    {
        /// <summary>
        /// Set only by window activation, together with the active component and document. Start
        /// refuses to run while this is still null.
        /// </summary>
        private Window _activeWindow = null;
        private Component _activeComponent = null;
        private Document _activeDocument = null;
        /// <summary>
        /// Refreshed by document events, not by window activation. Label components are looked up
        /// here by the names shown in the checklist.
        /// </summary>
        private ComponentSet _compSet = null;
        /// <summary>
        /// Parallel with _labelSet and _labelSetSize: entry i of each belongs to the i-th checked
        /// component. All three are rebuilt by fetchLabelReference.
        /// </summary>
        private List<Labels> _labels = new List<Labels>();
        private List<LabelSet> _labelSet = new List<LabelSet>();
        /// <summary>
        /// Rebuilt on every Start run and handed to the solver as one instance.
        /// </summary>
        private List<PointFeature> _features = new List<PointFeature>();
        private List<int> _labelSetSize = new List<int>();
        private Drawing _boundingBox = null;
        /// <summary>
        /// Cap on how many features reach the solver. It starts at 20, InitLicensing leaves it
        /// there for demo use, sets 0 for illegal use and int.MaxValue for registered use.
        /// </summary>
        private int MAX_LABELS = 20;
        /// <summary>
        /// Raised while ApplySolution creates its bounding-box drawing. The resulting
        /// ComponentsAdded event then does not refill the checklist, which would drop the user's
        /// checks.
        /// </summary>
        private bool _noUpdate = false;

        public Daltatra_Pane()
        {
            InitializeComponent();
        }

        private void UpdateWindowStatus(WindowEventArgs wea)
        {
            _activeWindow = wea.Window;
            _activeComponent = _activeWindow.Component;
            _activeDocument = _activeComponent.Document;
        }

        /// <summary>
        /// A null document (for example after a close) empties the checklist and the component set.
        /// Otherwise the set is taken from the new document and the list is rebuilt unless
        /// _noUpdate holds.
        /// </summary>
        private void UpdateDocumentStatus(DocumentEventArgs dea)
        {
            _activeDocument = dea.Document;
            if (_activeDocument != null)
            {
                _compSet = _activeDocument.ComponentSet;
                if(!_noUpdate)
                    FillLabelComponentList();
            }
            else
            {
                _compSet = null;
                ClearLabelComponentList();
            }
        }

        #region MANIFOLD EVENTS

        /// <summary>
        /// When the addin has loaded we connect to the events
        /// </summary>
        /// <param name="ev"></param>
        void IEventsConnection.ConnectEvents(Events ev)
        {
            ev.AddinLoaded += new Events.AddinLoadedEventHandler(Addin_Loaded);
            ev.DocumentClosed += new Events.DocumentClosedEventHandler(Document_Closed);
            ev.DocumentCreated += new Events.DocumentCreatedEventHandler(Document_Created);
            ev.DocumentOpened += new Events.DocumentOpenedEventHandler(Document_Opened);
            ev.ComponentsAdded += new Events.ComponentsAddedEventHandler(Components_Added);
            ev.ComponentsRemoved += new Events.ComponentsRemovedEventHandler(Components_Removed);
            ev.ComponentNameChanged += new Events.ComponentNameChangedEventHandler(Component_NameChanged);
            ev.ComponentDataChanged += new Events.ComponentDataChangedEventHandler(Component_DataChanged);
            ev.WindowActivated += new Events.WindowActivatedEventHandler(Window_Focus);
        }
        private void Addin_Loaded(object sender, DocumentEventArgs dea)
        {
            UpdateDocumentStatus(dea);
            // Selecting index 0 in the scope box raises cbxScope_SelectedIndexChanged, which fills
            // the scope description and enables the unplaceable option.
            cbxAlgorithm.SelectedIndex = 0;
            cbxScope.SelectedIndex = 0;
            // Licensing must run before the version check below, because it may create the
            // first-use license data that the check reads.
            InitLicensing();
            if (usage.getVersion() != usage.versionType.vtRegistered)
            {
                // Unregistered use keeps only Force Directed, Leftmost, Random and Bottom Right,
                // and disables the "Selected labels" scope.
                cbxAlgorithm.disableItem(1);
                cbxAlgorithm.disableItem(2);
                cbxAlgorithm.disableItem(5);
                cbxAlgorithm.disableItem(6);
                cbxAlgorithm.disableItem(7);
                cbxAlgorithm.disableItem(8);
                cbxScope.disableItem(1);
            }
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Diagnostics.FileVersionInfo fileVersion =
                System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
            lblAssemblyVersion.Text = string.Format("v{0}.{1}", fileVersion.FileMajorPart, fileVersion.FileMinorPart);
        }

        private void Document_Closed(object sender, DocumentEventArgs dea)
        {
            UpdateDocumentStatus(dea);
        }
        private void Document_Created(object sender, DocumentEventArgs dea)
        {
            UpdateDocumentStatus(dea);
        }

        private void Document_Opened(object sender, DocumentEventArgs dea)
        {
            UpdateDocumentStatus(dea);
        }

        private void Components_Added(object sender, DocumentEventArgs dea)
        {
            if(!_noUpdate)
            {
                UpdateDocumentStatus(dea);
            }
        }

        private void Components_Removed(object sender, DocumentEventArgs dea)
        {
            UpdateDocumentStatus(dea);
        }

        private void Component_NameChanged(object sender, ComponentEventArgs cea)
        {
            // Names are shown in the checklist, so a rename forces a full refill, which also
            // clears the current checks.
            FillLabelComponentList();
        }

        private void Component_DataChanged(object sender, ComponentEventArgs cea)
        {
        }

        /// <summary>
        /// Tracks the window the user last activated. Start needs it to check that the chosen
        /// components are on screen and to read pixel dimensions.
        /// </summary>
        private void Window_Focus(object sender, WindowEventArgs wea)
        {
            UpdateWindowStatus(wea);
            this.Refresh();
        }
        #endregion

        private void ClearLabelComponentList()
        {
            cbxLabelComponents.Items.Clear();
        }
        /// <summary>
        /// Lists only label components that are synchronized and whose owning drawing has no lines.
        /// Each name added here must resolve through _compSet again when Start runs.
        /// </summary>
        private void FillLabelComponentList()
        {
            if (_activeDocument != null)
            {
                cbxLabelComponents.Items.Clear();
                foreach (Component c in _compSet)
                {
                    if (c.Type == ComponentType.labelComponent)
                    {
                        if ((c as Labels).Synchronized)
                        {
                            if (!hasLines(c as Labels))
                            {
                                cbxLabelComponents.Items.Add(c.Name);
                            }
                        }
                    }
                }
            }
        }

        private void EnableAddin(bool enable)
        {
            this.Enabled = enable;
        }


        private void ClearResults()
        {
            rtbResults.Text = string.Empty;
        }

        /// <summary>
        /// Validates the choices, builds solver input from the labels, runs the solver with a
        /// cancellable Manifold progress dialog, and applies the result. The finally block always
        /// reports, including after a cancel or after declining per-label formatting.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (usage.getVersion() == usage.versionType.vtIllegal)
            {
                MessageBox.Show("Illegal use of this tool.", "Warning",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (cbxLabelComponents.Items.Count == 0)
            {
                MessageBox.Show(string.Format("No valid label components found in this document."),
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (cbxLabelComponents.CheckedItems.Count == 0)
            {
                MessageBox.Show(string.Format("Select at least one label component."),
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            for (int i = 0; i < cbxLabelComponents.CheckedItems.Count; i++)
            {
                // Each checked component must be the active window's component or a layer of the
                // map shown in it, because sizes are converted using that window.
                if (_activeWindow == null || !LabelComponentIsVisible((Labels)_compSet[cbxLabelComponents.CheckedItems[i].ToString()]))
                {
                    MessageBox.Show(string.Format("Open the label component ({0}) or a map component that contains {0} as a layer.", cbxLabelComponents.CheckedItems[i].ToString()),
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            if (_activeDocument.Application.ActiveWindow == null)
            {
                MessageBox.Show(string.Format("No active window."), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if(usage.getVersion() == usage.versionType.vtDemo)
            {
                MessageBox.Show(string.Format("Demo version. Limited functionality, maximal {0} labels.", MAX_LABELS), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            Cursor.Current = Cursors.WaitCursor;

            StopWatch sw = new StopWatch();
            sw.Start();

            Progress progress = _activeDocument.Application.NewProgress();
            progress.Text = "If it takes too long press Cancel to interrupt the process.";
            progress.Caption = "Daltatra Point Labeler";
            progress.MaxPosition = 10;
            progress.Start();

            bool hasCancelled = false;
            try
            {
                fetchLabelReference();
                PFLPApp.registerAlgorithms();
                PFLPApp.onAlgorithmChanged(cbxAlgorithm.SelectedIndex);

                // Resize rewrites each label's size, so it needs per-label formatting. Declining
                // returns here, but the finally block still writes a report.
                if (cbxAlgorithm.SelectedIndex == 5 && !isPerLabelFormat())//Resize
                {
                    if (MessageBox.Show("The resize algorithm requires per label formatting. Do you want this?", "Warning", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        setPerLabelFormat(true);
                    }
                    else
                    {
                        return;
                    }
                }
                TextMeasurer textMeasurer = new TextMeasurer();
                Rect manifoldViewPort = _activeDocument.Application.ActiveWindow.Bounds;

                int manifoldViewPortWidth = _activeWindow.Width;
                int manifoldViewPortHeight = _activeWindow.Height;
                // Converts measured text size into the window's bounds units per pixel. For
                // example, bounds 1000 wide in a 500-pixel window gives 2, so text measured 40
                // wide becomes 80.
                double ratioWidth = manifoldViewPort.Width / manifoldViewPortWidth;
                double ratioHeight = manifoldViewPort.Height / manifoldViewPortHeight;

                PFLPApp.ratioWidth = ratioWidth;
                PFLPApp.ratioHeight = ratioHeight;

                _features.Clear();
                int Count = 0;
                foreach (LabelSet ls in _labelSet)
                {
                    foreach (Label l in ls)
                    {
                        // Bound labels are skipped here and in ApplySolution in the same way, so
                        // the n-th feature sent always matches the n-th solved label.
                        if (l.Link.Type == ObjectType.boundLabel)
                            continue;

                        FontStyle fStyle = FontStyle.Regular;
                        if (l.Bold) fStyle |= FontStyle.Bold;
                        if (l.Italic) fStyle |= FontStyle.Italic;
                        if (l.Underline) fStyle |= FontStyle.Underline;
                        if (l.StrikeOut) fStyle |= FontStyle.Strikeout;

                        System.Drawing.Font myFont = new System.Drawing.Font(l.FontFace, (float)l.Size, fStyle);

                        System.Drawing.SizeF sizef = textMeasurer.MeasureString(l.Text, myFont);
                        myFont.Dispose();

                        Geom geom = l.Link.Geom;

                        // The feature is anchored at the centre of the label's linked geometry,
                        // with the converted text size as its box.
                        PointFeature p = new PointFeature(geom.Center.X, geom.Center.Y, 1, l.Text, sizef.Width * ratioWidth, sizef.Height * ratioHeight, l.FontFace, l.Size);
                        // Under the "Fixate unselected labels" scope, unselected labels get
                        // priority -1. ApplySolution leaves labels the solver reports as fixed
                        // where they are.
                        if (cbxScope.SelectedIndex == 2 && !l.IsSelected())
                        {
                            p.setPriority(-1);
                        }
                        // Count keeps rising past the cap, but only the first MAX_LABELS features
                        // are sent. With the demo cap of 20, labels 21 and later are never passed
                        // to the solver.
                        if (Count < MAX_LABELS)
                            _features.Add(p);
                        Count++;
                    }
                }

                PFLPApp.onCreateInstanceFromList(_features, "New solution");
                PFLPApp.setOptionPointSelection(cbPointSelection.Checked);
                PFLPApp.onStartAlgorithm();
                Cursor.Current = Cursors.WaitCursor;

                // Busy-polls the solver on the UI thread. The progress update is both the
                // keep-alive and the only way to notice Cancel.
                while (PFLPApp.isBusy() && !hasCancelled)
                {
                    // Cycles the bar through 1..10 every ten seconds to match MaxPosition. At 23.4
                    // seconds, 23.4 % 10 gives 3, so the position is 4.
                    progress.Position = 1 + (int)(sw.GetElapsedTimeSecs() % 10);  //Tell Manifold we are still working so it doesn't show a dialog.

                    if (PFLPApp.solution != null)
                    {
                        // For example, 15 labeled of 20 shows "15 (75.00%)".
                        progress.Text = string.Format("Features labeled so far: {0} ({1:0.00}%).", PFLPApp.solution.countLabeledCities(), 100.0 * PFLPApp.solution.countLabeledCities() / PFLPApp.solution.size());
                    }
                    if (!progress.Update())  //Show our progress and see if the user hit cancel.
                    {
                        hasCancelled = true;
                    }
                }
                // After a cancel the labels stay where they were, but the window is still
                // refreshed.
                if (!hasCancelled)
                {
                    progress.Text = string.Format("Applying the solution.");
                    ApplySolution();
                }
                _activeWindow.Refresh();
            }
            finally
            {
                progress.Stop();

                sw.Stop();

                string sTxt = "";
                string compNames = "";
                for (int i = 0; i < cbxLabelComponents.CheckedItems.Count; i++)
                {
                    compNames += string.Format("{0}, ", cbxLabelComponents.CheckedItems[i].ToString());
                }
                if (compNames.Length == 0) MessageBox.Show("This should never happen...");
                // Drops the trailing ", " left by the loop, so "A, B, " becomes "A, B".
                compNames = compNames.Remove(compNames.Length - 2);

                sTxt += string.Format("Label component(s): {0}\r\n", compNames);
                sTxt += string.Format("Algorithm: {0}\r\n", cbxAlgorithm.Text);
                sTxt += string.Format("Scope: {0}\r\n", cbxScope.Text);
                // A null solution is reported as an interruption. A solution left over from an
                // earlier run is reported as-is.
                if (PFLPApp.solution != null)
                {
                    sTxt += string.Format("Number of labels: {0}\r\n", PFLPApp.solution.size());
                    sTxt += string.Format("Labeled features: {0}\r\n", PFLPApp.solution.countLabeledCities());
                    sTxt += string.Format("Unlabeled features: {0}\r\n", PFLPApp.solution.countUnlabeledCities());
                    sTxt += string.Format("Success rate: {0:0.00}%\r\n", 100.0 * PFLPApp.solution.countLabeledCities() / PFLPApp.solution.size());
                }
                else
                {
                    sTxt += string.Format("Process interrupted.\r\n");
                }
                sTxt += string.Format("Time elapsed: {0} ms\r\n", sw.GetElapsedTime());
                sTxt += "\r\n=========================\r\n";
                // Report prepends, so the newest run appears at the top of the results box.
                Report(sTxt);

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Scope index 1 takes only each component's current selection. The other scopes take every
        /// label, and the solver input and write-back both walk whichever set was chosen here.
        /// </summary>
        private void fetchLabelReference()
        {
            _labels.Clear();
            _labelSet.Clear();
            _labelSetSize.Clear();

            for (int i = 0; i < cbxLabelComponents.CheckedItems.Count; i++)
            {
                _labels.Add((Labels)_compSet[cbxLabelComponents.CheckedItems[i].ToString()]);
                if (cbxScope.SelectedIndex == 1)
                {
                    _labelSet.Add(_labels[i].Selection);
                    _labelSetSize.Add(_labels[i].Selection.Count);
                }
                else
                {
                    _labelSet.Add(_labels[i].LabelSet);
                    _labelSetSize.Add(_labels[i].LabelSet.Count);
                }
            }
        }

        /// <summary>
        /// Assumes the label component's owner is a drawing. Components whose drawing holds any
        /// line objects are left out of the checklist.
        /// </summary>
        private bool hasLines(Labels lblComp)
        {
            Drawing d = (Drawing)lblComp.Owner;
            return d.ObjectSet.CountLines > 0;
        }
        private bool LabelComponentIsVisible(Labels lblComp)
        {
            // Visible when the active window shows the component itself or a map that holds it.
            Component shown = _activeWindow.Component;
            return shown == lblComp || (shown.Type == ComponentType.map && (shown as Map).Layers.Contains(lblComp));
        }

        private void ApplySolution()
        {
            // Walks the labels as btnStart_Click handed them over, so label i is solution label i.
            PointLabeler.Label[] solved = PFLPApp.solution.getLabels();
            if (cbBoundingBox.Checked)
            {
                _noUpdate = true;
                // Reuses a component named "Bounding boxes" when it is a drawing, otherwise
                // creates it. Its objects are cleared, so each run shows only the latest boxes.
                _boundingBox = _compSet["Bounding boxes"] as Drawing ?? _activeDocument.NewDrawing("Bounding boxes");
                _noUpdate = false;
                _boundingBox.ObjectSet.Clear();
            }
            int i = 0;
            foreach (LabelSet ls in _labelSet)
            {
                foreach (Label l in ls)
                {
                    if (l.Link.Type == ObjectType.boundLabel)
                        continue;
                    // Features beyond MAX_LABELS were never sent, so labels past the end of the
                    // solution keep their positions.
                    if (i >= solved.Length)
                        break;
                    PointLabeler.Label s = solved[i++];
                    Rectangle2D r = s.getRectangle();
                    // Boxes are drawn for every placeable label, including fixed ones that are not
                    // moved below.
                    if (cbBoundingBox.Checked && !s.getUnplacable())
                    {
                        _boundingBox.ObjectSet.Add(new Manifold.Interop.Object(ObjectType.area,
                            new Geom(new Rect(r.x, r.y, r.x + r.width, r.y + r.height))));
                    }
                    if (s.isFixed())
                        continue;
                    // Labels that are unplaceable or still overlapping keep their old position.
                    bool placed = !s.getUnplacable() && !s.isOverlapping();
                    if (placed)
                    {
                        // The centre of the label's text goes to the centre of its solved box.
                        l.X = r.x + r.width / 2;
                        l.Y = r.y + r.height / 2;
                        // Only the Resize algorithm (index 5) copies the solver's chosen size back
                        // to the label.
                        if (cbxAlgorithm.SelectedIndex == 5)
                            l.Size = s.getNode().getSize();
                    }
                    // Afterwards the selection is exactly the unplaced labels, and placed ones are
                    // deselected. This is only possible under the "All labels" scope, where the
                    // option is enabled.
                    if (cbSelectUnplaceable.Enabled && cbSelectUnplaceable.Checked)
                        l.Select(!placed);
                }
            }
            // Applies to every checked component, not only to labels that moved.
            if (cbFixate.Checked)
            {
                foreach (Labels lbl in _labels)
                    lbl.FixedScale = true;
            }
        }

        private void Report(string txt)
        {
            rtbResults.Text = txt + "\r\n" + rtbResults.Text;
        }

        private void btnClearResults_Click(object sender, EventArgs e)
        {
            ClearResults();
        }

        /// <summary>
        /// Scope has changed. Update accordingly.
        /// </summary>
        private void cbxScope_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting unplaceable labels would change the selection that the other two scopes
            // use as input, so it is allowed only for "All labels".
            cbSelectUnplaceable.Enabled = (cbxScope.SelectedIndex == 0);

            string txt = string.Empty;
            switch (cbxScope.SelectedIndex)
            {
                case 0:
                    txt = "All labels of the chosen components are included in the solution.";
                    break;
                case 1:
                    txt = "Only selected labels of the chosen components are included in the solution. Other labels are completely ignored.";
                    break;
                case 2:
                    txt = "All labels of the chosen components are included in the solution, but only the selected ones can be moved to another location.";
                    break;
            }
            lblScopeInfo.Text = txt;
        }

        /// <summary>
        /// On first use, writes a hash from the Manifold application, a user name and a serial
        /// built by encrypting those two, joined by "|". It then sets the version text, the buy
        /// link and MAX_LABELS from the resulting license type.
        /// </summary>
        private void InitLicensing()
        {
            if (usage.CreateEmptyLicenseFileIfMissing()) //First time use.
            {
                string username = "demo@vendor.example";
                usage.WriteConfigKey("hashcode", _activeDocument.Application.SerialNumberHashHex);
                usage.WriteConfigKey("username", username);
                string autho = EnCryptDecrypt.CryptorEngine.Encrypt(username + "|" + usage.ReadConfigKey("hashcode"), true);
                usage.WriteConfigKey("serial", autho);
            }
            lblVersion.Text = usage.getVersionText();
            if (usage.getVersion() == usage.versionType.vtDemo)
            {
                llBuy.Visible = true;
            }
            else if (usage.getVersion() == usage.versionType.vtIllegal)
            {
                llBuy.Visible = true;
                MAX_LABELS = 0;
            }
            else if (usage.getVersion() == usage.versionType.vtRegistered)
            {
                llBuy.Visible = false;
                MAX_LABELS = int.MaxValue;
            }
        }

        /// <summary>
        /// A successful activation re-runs licensing to raise MAX_LABELS and re-enables all
        /// algorithms and scopes.
        /// </summary>
        private void llBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmActivate frmAct = new frmActivate();
            frmAct.setHashcode(_activeDocument.Application.SerialNumberHashHex);
            frmAct.ShowDialog();
            if (frmAct.LicenseOK())
            {
                InitLicensing();
                cbxAlgorithm.enableAllItems();
                cbxScope.enableAllItems();
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            string url = string.Format("http://www.vendor.example/manifold/pointlabeler/index.php");

            // Opens the help page through the system's default handler for the address.
            System.Diagnostics.Process.Start(url);
        }

        /// <summary>
        /// Uses the current scope through fetchLabelReference, so under "Selected labels" only
        /// selected labels are reset. Unlike Start, bound labels are not skipped.
        /// </summary>
        private void ResetLabelPositions()
        {
            fetchLabelReference();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                foreach (LabelSet ls in _labelSet)
                {
                    foreach (Label l in ls)
                    {
                        //This moves the label(s) to their original position (which is the point location)
                        l.Link.Geom = l.Link.Geom;
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }



        private void btnReset_Click(object sender, EventArgs e)
        {
            ResetLabelPositions();
        }

        private void Daltatra_Pane_Load(object sender, EventArgs e)
        {
            usage.logUsage();
        }
        /// <summary>
        /// Returns true for an empty component list, so the Resize prompt only appears when some
        /// checked component lacks per-label formatting.
        /// </summary>
        private bool isPerLabelFormat()
        {
            foreach(Labels l in _labels)
            {
                if(!l.PerLabelFormat)
                {
                    return false;
                }
            }
            return true;
        }
        private void setPerLabelFormat(bool value)
        {
            foreach(Labels l in _labels)
            {
                l.PerLabelFormat = value;
            }
        }
    }
}
