namespace BraveviaControls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    using Bravevia;

    /// <summary>
    /// The record editor's field area: panels of captioned fields drawn from a template, whose
    /// values travel together as one serialized string in Text.
    /// </summary>
    public class BraveviaInput : UserControl
    {
        private readonly List<Panel> panels = new List<Panel>();
        private readonly List<Control> fillBoxes = new List<Control>();
        /// <summary>
        /// Keeps the order in which fields were added. Each key maps to its input, or to its
        /// caption for a comment field.
        /// </summary>
        private readonly List<KeyValuePair<string, Control>> fields = new List<KeyValuePair<string, Control>>();
        private ComboBox workflow;
        private int panelCount;

        /// <summary>
        /// Setting it clears every field and lays out that many empty panels side by side.
        /// </summary>
        public int Panels
        {
            get
            {
                return this.panelCount;
            }

            set
            {
                // Set this to at least 1 before adding fields, because AddField picks a panel by
                // fields.Count % panels.Count and zero panels would divide by zero.
                this.panelCount = value;
                this.Controls.Clear();
                this.panels.Clear();
                this.fields.Clear();
                this.fillBoxes.Clear();
                this.workflow = null;
                for (int i = 0; i < value; i++)
                {
                    Panel panel = new Panel { AutoScroll = true };
                    this.panels.Add(panel);
                    this.Controls.Add(panel);
                }
                this.LayoutPanels();
            }
        }

        /// <summary>
        /// Every field's value, serialized by field key.
        /// </summary>
        public override string Text
        {
            get
            {
                NameValueCollection values = new NameValueCollection();
                foreach (KeyValuePair<string, Control> field in this.fields)
                {
                    // Comment fields are captions only and carry no value, so they are left out.
                    if (field.Value is Label) continue;
                    DateTimePicker date = field.Value as DateTimePicker;
                    // Dates are written in the invariant yyyy-MM-dd form, so the text reads the
                    // same in every culture and the setter parses it back exactly.
                    values.Add(field.Key, date != null ? date.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : field.Value.Text);
                }
                return Converters.SerializeObject(values);
            }

            set
            {
                NameValueCollection values = Converters.DeserializeObject(value);
                foreach (KeyValuePair<string, Control> field in this.fields)
                {
                    // The indexer gives null for a key not in the value, so such fields keep their
                    // current content. Keys should be unique: a repeated key comes back with its
                    // values joined by commas.
                    string text = values[field.Key];
                    if (text == null || field.Value is Label) continue;
                    DateTimePicker date = field.Value as DateTimePicker;
                    ComboBox list = field.Value as ComboBox;
                    DateTime day;
                    // A date field whose text does not parse falls through every branch and keeps
                    // its value.
                    if (date != null && DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
                    {
                        date.Value = day;
                    }
                    else if (list != null)
                    {
                        list.SelectedItem = text;
                    }
                    else if (date == null)
                    {
                        field.Value.Text = text;
                    }
                }
            }
        }

        /// <summary>
        /// The workflow field's current state, empty when the template has none.
        /// </summary>
        public string Status
        {
            get
            {
                return this.workflow == null ? string.Empty : this.workflow.Text;
            }
        }

        public void AddFillBoxControl(string key)
        {
            // Fill boxes stretch to share whatever height their panel has left.
            this.AddField(key, new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true }, true);
        }

        public void AddBoxControl(string key)
        {
            this.AddField(key, new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true, Height = 80 }, false);
        }

        public void AddCommentControl(string key)
        {
            this.AddField(key, null, false);
        }

        public void AddLineControl(string key)
        {
            this.AddField(key, new TextBox(), false);
        }

        public void AddNumberControl(string key)
        {
            TextBox number = new TextBox();
            // This filters typing only. Text pasted in does not raise KeyPress.
            number.KeyPress += NumberKeyPress;
            this.AddField(key, number, false);
        }

        public void AddListControl(string key, string argument)
        {
            this.AddField(key, List(argument), false);
        }

        public void AddWorkflowControl(string key, string argument)
        {
            // Status follows only the most recently added workflow field.
            this.workflow = List(argument);
            this.AddField(key, this.workflow, false);
        }

        public void AddDateControl(string key)
        {
            this.AddField(key, new DateTimePicker { Format = DateTimePickerFormat.Short }, false);
        }

        public void AddAttachmentControl(string key)
        {
            this.AddField(key, new BraveviaAttachment(), false);
        }

        public void AddAttachment(string field, string fileName, Guid fileId)
        {
            BraveviaAttachment attachment = this.Attachment(field);
            if (attachment != null)
            {
                attachment.Add(fileName, fileId);
            }
        }

        public void RemoveAttachments(string field)
        {
            BraveviaAttachment attachment = this.Attachment(field);
            if (attachment != null)
            {
                attachment.Remove();
            }
        }

        public ListView.SelectedListViewItemCollection SelectedAttachments(string field)
        {
            BraveviaAttachment attachment = this.Attachment(field);
            // With no attachment field, this returns the empty selection of a new ListView, so
            // callers can enumerate without a null check.
            return attachment != null ? attachment.SelectedItems : new ListView().SelectedItems;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The panel widths and field widths depend on the client size, so every resize lays
            // them out again.
            this.LayoutPanels();
        }

        /// <summary>
        /// The record's attachment field, whatever the template names it: the editor asks for it
        /// by its field type, "Attachment".
        /// </summary>
        private BraveviaAttachment Attachment(string field)
        {
            foreach (KeyValuePair<string, Control> pair in this.fields)
            {
                if (pair.Value is BraveviaAttachment) return (BraveviaAttachment)pair.Value;
            }
            return null;
        }

        private static ComboBox List(string argument)
        {
            ComboBox list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            // The argument must not be null. "a, b" gives the items "a" and "b", and an empty
            // argument gives one empty item.
            foreach (string item in argument.Split(','))
            {
                list.Items.Add(item.Trim());
            }
            if (list.Items.Count != 0) list.SelectedIndex = 0;
            return list;
        }

        private static void NumberKeyPress(object sender, KeyPressEventArgs e)
        {
            // Accepts digits, control keys such as Backspace, and '-', '.' and ','. Every other
            // key is swallowed.
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || "-.,".IndexOf(e.KeyChar) >= 0);
        }

        /// <summary>
        /// Adds the caption and, below it, the input, to the panel whose turn it is; a comment is
        /// its caption alone.
        /// </summary>
        private void AddField(string key, Control input, bool fill)
        {
            // Fields go round-robin, and comments count too: with 2 panels, fields 0, 2 and 4 go
            // to the first panel and fields 1 and 3 to the second.
            Panel panel = this.panels[this.fields.Count % this.panels.Count];
            // Only one control per key gets the key as its Name: the input, or the caption when
            // there is no input.
            Label caption = new Label { Text = key, AutoSize = true, Name = input == null ? key : string.Empty };
            panel.Controls.Add(caption);
            if (input != null)
            {
                input.Name = key;
                panel.Controls.Add(input);
                if (fill) this.fillBoxes.Add(input);
            }
            // A comment is stored with its caption, which is a Label, so Text skips it both ways.
            this.fields.Add(new KeyValuePair<string, Control>(key, input ?? caption));
            this.LayoutPanels();
        }

        /// <summary>
        /// Places the panels side by side and each panel's fields one under the other; fill boxes
        /// share the height that remains, at least 120 pixels each.
        /// </summary>
        private void LayoutPanels()
        {
            // For example, a 900-pixel-wide control with 3 panels gives each panel 300 pixels.
            int width = this.panels.Count == 0 ? 0 : this.ClientSize.Width / this.panels.Count;
            for (int i = 0; i < this.panels.Count; i++)
            {
                Panel panel = this.panels[i];
                panel.Bounds = new Rectangle(i * width, 0, width, this.ClientSize.Height);
                int used = 0;
                int fills = 0;
                foreach (Control control in panel.Controls)
                {
                    if (this.fillBoxes.Contains(control)) fills++;
                    else used += control.Height + 6;
                }
                // For example, a panel 500 high with 140 used by other controls and 2 fill boxes
                // gives (500 - 140 - 12) / 2 = 174 each. Below 120 the boxes keep 120 and the
                // panel scrolls.
                int fillHeight = fills == 0 ? 0 : Math.Max(120, (panel.ClientSize.Height - used - 6 * fills) / fills);
                // AutoScrollPosition.Y is zero or negative, so positions stay relative to the
                // scrolled content.
                int y = 3 + panel.AutoScrollPosition.Y;
                // Leaves room for the vertical scroll bar and the 3-pixel margins on each side.
                int inner = width - SystemInformation.VerticalScrollBarWidth - 6;
                foreach (Control control in panel.Controls)
                {
                    bool label = control is Label;
                    control.SetBounds(3, y, label ? control.Width : inner, this.fillBoxes.Contains(control) ? fillHeight : control.Height);
                    y += control.Height + (label ? 2 : 8);
                }
            }
        }
    }
}
