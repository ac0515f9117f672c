/*
 * Dialog listing Catalog entries as checkable rows, pre-checking the new ones; after the dialog
 * closes, Catalogs returns the entries whose rows are checked, in list order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.GUI
{
    /// <summary>
    /// Lists the measurement sets stored in the logger; the checked ones are picked for upload.
    /// </summary>
    public class CatalogDialog : Core.Forms.CommonDialog
    {
        private ListView _List = new ListView();

        public CatalogDialog(Catalog[] catalogs)
        {
            Text = "Upload measurement sets";
            _List.Dock = DockStyle.Fill;
            _List.View = View.Details;
            _List.CheckBoxes = true;
            _List.FullRowSelect = true;
            _List.Columns.Add("Time", 150);
            _List.Columns.Add("Readings", 70);
            _List.Columns.Add("Rate (Hz)", 70);
            _List.Columns.Add("New", 50);
            foreach (Catalog c in catalogs)
            {
                // Readings shows Count halved with integer division (Count 7 gives 3); New rows
                // get a star.
                ListViewItem item = new ListViewItem(new string[] { c.Time.ToString("g"), (c.Count / 2).ToString(), c.SampleRate.ToString(), c.New ? "*" : "" });
                // Tag keeps the Catalog so the Catalogs getter can cast it back.
                item.Tag = c;
                item.Checked = c.New;
                _List.Items.Add(item);
            }
            Controls.Add(_List);
            // At the front the list is docked last, so Fill takes only the space other docked
            // controls leave.
            _List.BringToFront();
        }

        public Catalog[] Catalogs
        {
            get
            {
                List<Catalog> res = new List<Catalog>();
                foreach (ListViewItem item in _List.CheckedItems)
                    res.Add((Catalog)item.Tag);
                return res.ToArray();
            }
        }
    }
}
