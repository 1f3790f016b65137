// The start: a stand-in for Manifold, the host program, in its part of loading the add-in. It
// builds a document from a points file, shows the pane in a form, connects the pane's events and
// raises those that Manifold raises when it loads an add-in.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Manifold.Interop;
using Manifold.Interop.Scripts;
using MellaRa;
using Application = Manifold.Interop.Application;
using Label = Manifold.Interop.Label;

namespace ManifoldHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "points.txt");
            System.Windows.Forms.Application.Run(Start(Read(new Application(), file)));
        }

        /// <summary>
        /// Reads lines x;y;text into a new document: a drawing "Points", a labels component
        /// "Points Labels" synchronized to it and a map "Map" of both.
        /// </summary>
        public static Document Read(Application app, string file)
        {
            Document doc = new Document(app);
            Drawing points = doc.NewDrawing("Points");
            Labels labels = doc.NewLabels("Points Labels", points);
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split(';');
                if (f.Length < 3) continue;
                double x = double.Parse(f[0], CultureInfo.InvariantCulture);
                double y = double.Parse(f[1], CultureInfo.InvariantCulture);
                Manifold.Interop.Object o = new Manifold.Interop.Object(ObjectType.point, new Geom(new Rect(x, y, x, y)));
                points.ObjectSet.Add(o);
                labels.LabelSet.Add(new Label(o, f[2]));
            }
            doc.NewMap("Map", points, labels);
            return doc;
        }

        /// <summary>
        /// Opens an 800 x 600 window on the map, on the points' extent with a margin, and shows
        /// the pane in a form as Manifold loads it.
        /// </summary>
        public static Form Start(Document doc)
        {
            Application app = doc.Application;
            ObjectSet points = doc.ComponentSet.OfType<Drawing>().First().ObjectSet;
            double xMin = points.Min(o => o.Geom.Center.X), xMax = points.Max(o => o.Geom.Center.X);
            double yMin = points.Min(o => o.Geom.Center.Y), yMax = points.Max(o => o.Geom.Center.Y);
            double margin = Math.Max(Math.Max(xMax - xMin, yMax - yMin), 1) * 0.1;
            Window window = new Window(doc.ComponentSet.OfType<Map>().First(), 800, 600,
                new Rect(xMin - margin, yMin - margin, xMax + margin, yMax + margin));

            Daltatra_Pane pane = new Daltatra_Pane { Dock = DockStyle.Fill };
            Form form = new Form { Text = "Manifold: " + window.Component.Name, ClientSize = pane.Size };
            form.Controls.Add(pane);
            ((IEventsConnection)pane).ConnectEvents(app.Events);
            app.Events.Raise(app.Events.AddinLoaded, doc);
            app.Events.Raise(app.Events.DocumentOpened, doc);
            app.ActiveWindow = window;
            app.Events.Raise(app.Events.WindowActivated, window);
            return form;
        }
    }
}
