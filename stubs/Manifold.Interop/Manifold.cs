// Stand-in for Manifold's API assembly Manifold.Interop. Manifold, the host program, is not
// available here and is not rebuilt: this holds the state of documents, components, labels and
// windows for the members that the add-in and the start call, and nothing more.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Manifold.Interop
{
    public enum ComponentType { drawing, labelComponent, map }

    public enum ObjectType { point, line, area, boundLabel }

    public class Point
    {
        public double X, Y;

        public Point(double x, double y) { X = x; Y = y; }
    }

    public class Rect
    {
        public double XMin, YMin, XMax, YMax;

        public Rect(double xMin, double yMin, double xMax, double yMax)
        {
            XMin = xMin; YMin = yMin; XMax = xMax; YMax = yMax;
        }

        public double Width { get { return XMax - XMin; } }
        public double Height { get { return YMax - YMin; } }
    }

    /// <summary>
    /// A geometry, kept as its bounding box: a point is a box of size 0.
    /// </summary>
    public class Geom
    {
        public Rect Box;

        public Geom(Rect box) { Box = box; }

        public Point Center { get { return new Point((Box.XMin + Box.XMax) / 2, (Box.YMin + Box.YMax) / 2); } }
    }

    public class Object
    {
        private Geom geom;
        internal List<Label> labels = new List<Label>();

        public Object(ObjectType type, Geom geom) { Type = type; this.geom = geom; }

        public ObjectType Type { get; private set; }

        /// <summary>
        /// Setting the geometry puts the labels linked to the object back on it.
        /// </summary>
        public Geom Geom
        {
            get { return geom; }
            set
            {
                geom = value;
                foreach (Label l in labels)
                {
                    l.X = geom.Center.X;
                    l.Y = geom.Center.Y;
                }
            }
        }
    }

    public class ObjectSet : List<Object>
    {
        public int CountLines { get { return this.Count(o => o.Type == ObjectType.line); } }
    }

    public class Component
    {
        public string Name;
        public ComponentType Type;
        public Document Document;
    }

    public class ComponentSet : List<Component>
    {
        public Component this[string name] { get { return Find(c => c.Name == name); } }
    }

    public class Drawing : Component
    {
        public ObjectSet ObjectSet = new ObjectSet();
    }

    public class Map : Component
    {
        public List<Component> Layers = new List<Component>();
    }

    /// <summary>
    /// A labels component; a synchronized one holds a label for each object of its drawing.
    /// </summary>
    public class Labels : Component
    {
        public bool Synchronized;
        public bool PerLabelFormat;
        /// <summary>
        /// Keeps the labels at the scale they were placed at.
        /// </summary>
        public bool FixedScale;
        public Component Owner;
        public LabelSet LabelSet = new LabelSet();

        public LabelSet Selection
        {
            get
            {
                LabelSet s = new LabelSet();
                s.AddRange(LabelSet.Where(l => l.IsSelected()));
                return s;
            }
        }
    }

    public class LabelSet : List<Label>
    {
    }

    /// <summary>
    /// A label; X and Y are the centre of its text, on its object until it is moved.
    /// </summary>
    public class Label
    {
        private bool selected = false;
        public string Text;
        public string FontFace = "Arial";
        public double Size = 10;
        public bool Bold, Italic, Underline, StrikeOut;
        public Object Link;
        public double X, Y;

        public Label(Object link, string text)
        {
            Link = link;
            Text = text;
            link.labels.Add(this);
            link.Geom = link.Geom;
        }

        public bool IsSelected() { return selected; }

        public void Select(bool value) { selected = value; }
    }

    public class Document
    {
        public Application Application;
        public ComponentSet ComponentSet = new ComponentSet();

        public Document(Application application) { Application = application; }

        public Drawing NewDrawing(string name)
        {
            return add(new Drawing { Name = name, Type = ComponentType.drawing });
        }

        public Labels NewLabels(string name, Drawing owner)
        {
            return add(new Labels { Name = name, Type = ComponentType.labelComponent, Owner = owner, Synchronized = true });
        }

        public Map NewMap(string name, params Component[] layers)
        {
            Map m = new Map { Name = name, Type = ComponentType.map };
            m.Layers.AddRange(layers);
            return add(m);
        }

        private T add<T>(T c) where T : Component
        {
            c.Document = this;
            ComponentSet.Add(c);
            Application.Events.Raise(Application.Events.ComponentsAdded, this);
            return c;
        }

        /// <summary>
        /// Closes the document; no document is open after it.
        /// </summary>
        public void Close()
        {
            Application.Events.Raise(Application.Events.DocumentClosed, null);
        }
    }

    public class Application
    {
        public Events Events = new Events();
        public Window ActiveWindow;

        public string SerialNumberHashHex
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "");
            }
        }

        public Progress NewProgress() { return new Progress(); }
    }

    /// <summary>
    /// A map window: its size in pixels and the part of the map it shows, in map units.
    /// </summary>
    public class Window
    {
        public Component Component;
        public int Width, Height;
        public Rect Bounds;

        public Window(Component component, int width, int height, Rect bounds)
        {
            Component = component;
            Width = width;
            Height = height;
            Bounds = bounds;
        }

        /// <summary>
        /// Draws the window: writes each label it shows to standard output.
        /// </summary>
        public void Refresh()
        {
            Map map = Component as Map;
            IEnumerable<Component> shown = map != null ? map.Layers : new List<Component> { Component };
            Console.WriteLine("Window " + Component.Name + ":");
            foreach (Labels labels in shown.OfType<Labels>())
            {
                foreach (Label l in labels.LabelSet)
                {
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  \"{0}\" at ({1:0.###}, {2:0.###}) size {3:0.#}{4}",
                        l.Text, l.X, l.Y, l.Size, l.IsSelected() ? " selected" : ""));
                }
            }
        }
    }

    /// <summary>
    /// A small window with a progress bar and a Cancel button.
    /// </summary>
    public class Progress
    {
        private Form form;
        private System.Windows.Forms.Label label;
        private ProgressBar bar;
        private bool cancelled = false;
        public string Text = "", Caption = "";
        public int MaxPosition = 100, Position = 0;

        public void Start()
        {
            form = new Form { Text = Caption, ClientSize = new System.Drawing.Size(360, 100), FormBorderStyle = FormBorderStyle.FixedDialog };
            label = new System.Windows.Forms.Label { Text = Text, Bounds = new System.Drawing.Rectangle(10, 10, 340, 30) };
            bar = new ProgressBar { Maximum = MaxPosition, Bounds = new System.Drawing.Rectangle(10, 42, 340, 18) };
            Button cancel = new Button { Text = "Cancel", Bounds = new System.Drawing.Rectangle(270, 68, 80, 24) };
            cancel.Click += delegate { cancelled = true; };
            form.Controls.AddRange(new Control[] { label, bar, cancel });
            form.Show();
        }

        /// <summary>
        /// Shows the text and position and handles the window's messages; false once Cancel was pressed.
        /// </summary>
        public bool Update()
        {
            label.Text = Text;
            bar.Value = Math.Min(Position, MaxPosition);
            System.Windows.Forms.Application.DoEvents();
            Thread.Sleep(10);
            return !cancelled;
        }

        public void Stop()
        {
            form.Close();
        }
    }

    public class DocumentEventArgs : EventArgs
    {
        public Document Document;

        public DocumentEventArgs(Document document) { Document = document; }
    }

    public class ComponentEventArgs : EventArgs
    {
        public Component Component;

        public ComponentEventArgs(Component component) { Component = component; }
    }

    public class WindowEventArgs : EventArgs
    {
        public Window Window;

        public WindowEventArgs(Window window) { Window = window; }
    }

    public class Events
    {
        public delegate void AddinLoadedEventHandler(object sender, DocumentEventArgs e);
        public delegate void DocumentClosedEventHandler(object sender, DocumentEventArgs e);
        public delegate void DocumentCreatedEventHandler(object sender, DocumentEventArgs e);
        public delegate void DocumentOpenedEventHandler(object sender, DocumentEventArgs e);
        public delegate void ComponentsAddedEventHandler(object sender, DocumentEventArgs e);
        public delegate void ComponentsRemovedEventHandler(object sender, DocumentEventArgs e);
        public delegate void ComponentNameChangedEventHandler(object sender, ComponentEventArgs e);
        public delegate void ComponentDataChangedEventHandler(object sender, ComponentEventArgs e);
        public delegate void WindowActivatedEventHandler(object sender, WindowEventArgs e);

        public AddinLoadedEventHandler AddinLoaded;
        public DocumentClosedEventHandler DocumentClosed;
        public DocumentCreatedEventHandler DocumentCreated;
        public DocumentOpenedEventHandler DocumentOpened;
        public ComponentsAddedEventHandler ComponentsAdded;
        public ComponentsRemovedEventHandler ComponentsRemoved;
        public ComponentNameChangedEventHandler ComponentNameChanged;
        public ComponentDataChangedEventHandler ComponentDataChanged;
        public WindowActivatedEventHandler WindowActivated;

        /// <summary>
        /// Calls the handlers of one of the events above.
        /// </summary>
        public void Raise(Delegate handlers, object arg)
        {
            if (handlers == null) return;
            EventArgs e = arg is Window ? new WindowEventArgs((Window)arg)
                        : arg is Component ? new ComponentEventArgs((Component)arg)
                        : (EventArgs)new DocumentEventArgs((Document)arg);
            handlers.DynamicInvoke(this, e);
        }
    }
}

namespace Manifold.Interop.Scripts
{
    /// <summary>
    /// Implemented by an add-in whose events Manifold connects.
    /// </summary>
    public interface IEventsConnection
    {
        void ConnectEvents(Events ev);
    }
}
