/*
 * Shows a modal list of resources and returns the one picked. The static ShowDialog creates the
 * form, shows it, reads the selection while the form still exists and then disposes it. The
 * constructor calls the describer once per resource, in order, and keeps the descriptors in a list
 * parallel to the list box items and to the caller's resource list. One index therefore finds the
 * row, its colour and name, and the resource. Rows are owner-drawn from the descriptors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.Forms.Common.BaselineResources
{
    /// <summary>
    /// A modal list of the project's resources, each shown with its colour and name as the caller
    /// describes it; it returns the resource the user picked, or null when cancelled.
    /// </summary>
    public class ResourceSelectorDialog : Form
    {
        /// <summary>
        /// How one resource is shown in the list: its colour swatch and its name.
        /// </summary>
        public class ResourceDescriptor
        {
            private readonly Color _color;
            private readonly string _name;

            public ResourceDescriptor(Color color, string name)
            {
                _color = color;
                _name = name;
            }

            public Color Color { get { return _color; } }

            public string Name { get { return _name; } }
        }

        private readonly ListBox _list = new ListBox();
        /// <summary>
        /// Kept by reference: the list must not change while the dialog is open, or a selected
        /// index would point at another resource.
        /// </summary>
        private readonly IList<Resource> _resources;
        private readonly List<ResourceDescriptor> _descriptors = new List<ResourceDescriptor>();
        private readonly Button _ok = new Button();

        private ResourceSelectorDialog(Func<Resource, ResourceDescriptor> describer, IList<Resource> resources, string caption, string prompt)
        {
            _resources = resources;
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 300);

            Label label = new Label();
            label.Text = prompt;
            label.SetBounds(12, 12, 296, 32);
            Controls.Add(label);

            foreach (Resource resource in resources)
            {
                // A null descriptor throws when its Name is read.
                ResourceDescriptor descriptor = describer(resource);
                _descriptors.Add(descriptor);
                _list.Items.Add(descriptor.Name);
            }
            _list.DrawMode = DrawMode.OwnerDrawFixed;
            _list.ItemHeight = 18;
            _list.DrawItem += list_DrawItem;
            // OK is enabled only while a row is selected, so with no resources the user can only
            // cancel.
            _list.SelectedIndexChanged += delegate { _ok.Enabled = _list.SelectedIndex >= 0; };
            // Setting DialogResult on a modal form closes it, so double-clicking a row accepts it;
            // a double-click with nothing selected does nothing.
            _list.DoubleClick += delegate { if (_list.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
            _list.SetBounds(12, 48, 296, 204);
            Controls.Add(_list);

            _ok.Text = "OK";
            _ok.DialogResult = DialogResult.OK;
            _ok.Enabled = false;
            _ok.SetBounds(152, 264, 75, 24);
            Controls.Add(_ok);
            AcceptButton = _ok;

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(233, 264, 75, 24);
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        private void list_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // An index of -1 arrives for an empty list, and then only the background is drawn.
            if (e.Index < 0)
                return;
            ResourceDescriptor descriptor = _descriptors[e.Index];
            // The swatch is a square two pixels inside the row: with ItemHeight 18 it is 14 by 14
            // pixels, and the name starts 4 pixels to its right.
            Rectangle swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
            using (Brush brush = new SolidBrush(descriptor.Color))
                e.Graphics.FillRectangle(brush, swatch);
            e.Graphics.DrawRectangle(Pens.Black, swatch);
            TextRenderer.DrawText(e.Graphics, descriptor.Name, e.Font,
                new Point(swatch.Right + 4, e.Bounds.Top + 1), e.ForeColor);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// The selected resource, or null when nothing is selected.
        /// </summary>
        private Resource SelectedResource
        {
            get { return _list.SelectedIndex >= 0 ? _resources[_list.SelectedIndex] : null; }
        }

        public static Resource ShowDialog(Func<Resource, ResourceDescriptor> describer, IList<Resource> resources, string caption, string prompt)
        {
            using (ResourceSelectorDialog dialog = new ResourceSelectorDialog(describer, resources, caption, prompt))
            {
                // Cancel, Escape or closing the window give null. The selection is read before the
                // using block disposes the form.
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedResource : null;
            }
        }
    }
}
