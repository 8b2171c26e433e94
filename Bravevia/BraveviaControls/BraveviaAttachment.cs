/*
 * A Windows Forms control that lists attachments as icon items in a list view filling the control,
 * each item holding a display name and a Guid in its Tag. The Text property turns the whole list
 * into name-value pairs keyed by the Guid string, passed through Converters, and setting Text
 * rebuilds the list from such a string. Items come from Add or from setting Text, and both use
 * image 0.
 */
namespace BraveviaControls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Windows.Forms;

    using Bravevia;
    public partial class BraveviaAttachment: UserControl
    {
        /// <summary>
        /// Reading gives the serialized pairs; assigning replaces every current item.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.GetValues();
            }

            set
            {
                this.SetValue(value);
            }
        }

        public System.Windows.Forms.ListView Attachments
        {
            get
            {
                return this.listView1;
            }
        }

        private string GetValues()
        {
            NameValueCollection nameValues = new NameValueCollection();

            foreach (ListViewItem item in listView1.Items)
            {
                // Tag must be non-null. NameValueCollection joins values added under an existing
                // key, so two items sharing Guid G with names "a" and "b" come back from SetValue
                // as one item "a,b".
                nameValues.Add(item.Tag.ToString(), item.Text);
            }

            return Bravevia.Converters.SerializeObject(nameValues);
        }

        private void SetValue(string serializedValues)
        {
            NameValueCollection nameValues = Bravevia.Converters.DeserializeObject(serializedValues);
            ListViewItem tmpItem;

            // The list holds only the assigned attachments, with the same icon as Add gives.
            this.listView1.Items.Clear();
            for (int i = 0; i < nameValues.Count; i++)
            {
                tmpItem = this.listView1.Items.Add(nameValues.Get(i));
                // The key must parse as a Guid, or construction throws; Guid tags from Add
                // round-trip.
                tmpItem.Tag = new Guid(nameValues.GetKey(i));
                tmpItem.ImageIndex = 0;
            }
        }

        public System.Windows.Forms.ListView.SelectedListViewItemCollection SelectedItems
        {
            get
            {
                return this.listView1.SelectedItems;
            }
        }

        public System.Windows.Forms.ListView.ListViewItemCollection Items
        {
            get
            {
                return listView1.Items;
            }
        }

        public BraveviaAttachment()
        {
            InitializeComponent();
        }

        public void Add(string name, Guid tag)
        {
            ListViewItem item = this.listView1.Items.Add(name);
            item.Tag = tag;
            item.ImageIndex = 0;
        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        public void Remove()
        {
            // A copy is enumerated: removing from the collection being enumerated skips items.
            foreach (ListViewItem item in new System.Collections.ArrayList(this.listView1.Items))
            {
                item.Remove();
            }
        }

        /// <summary>
        /// Removes every item whose text matches exactly, case-sensitively; with no match nothing
        /// changes.
        /// </summary>
        public void Remove(string attachmentName)
        {
            foreach (ListViewItem item in new System.Collections.ArrayList(this.listView1.Items))
            {
                if (item.Text == attachmentName)
                {
                    item.Remove();
                }
            }
        }
    }
}
