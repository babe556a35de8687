/*
 * Lets the user pick a repository revision to remove, and shows that revision's addon and the
 * objects derived from it in a tree. The constructor builds the tree columns, and the Load handler
 * fills the combo newest first and selects a revision. The selection handler then rebuilds the
 * tree model and sets the derived-removal checkbox. Combo positions run opposite to database
 * indices, so each lookup converts them as RevisionCount - 1 - position. Closing reports the
 * choice through Result, DialogResult and the Revision, Addon, Strip and All properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using System.Drawing;

namespace COIClient
{
    public class RemoveForm : Form
    {
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private Label label4;
        private ComboBox revComboBox;
        private Button buttonLog;
        private ToolTip toolTipProvider;
        private CheckBox RemoveDerivedCheckBox;
        private CheckBox StripCheckBox;
        private GroupBox DerivedGroupBox;
        private TreeViewAdv derivedTree;
        private readonly Database database;
        private DerivedAddonTreeModel derivedModel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            buttonCancel = new Button();
            buttonOK = new Button();
            label4 = new Label();
            revComboBox = new ComboBox();
            buttonLog = new Button();
            toolTipProvider = new ToolTip(components);
            RemoveDerivedCheckBox = new CheckBox();
            StripCheckBox = new CheckBox();
            DerivedGroupBox = new GroupBox();
            derivedTree = new TreeViewAdv();
            DerivedGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(408, 164);
            buttonCancel.Margin = new Padding(0);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            toolTipProvider.SetToolTip(buttonCancel, "Close window");
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Location = new Point(327, 164);
            buttonOK.Margin = new Padding(0);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "Remove";
            toolTipProvider.SetToolTip(buttonOK, "Remove addon from COI");
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(18, 15);
            label4.Name = "label4";
            label4.Size = new Size(51, 13);
            label4.TabIndex = 9;
            label4.Text = "Revision:";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // revComboBox
            // 
            revComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            revComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            revComboBox.Font = new Font("Arial monospaced for SAP", 8.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            revComboBox.FormattingEnabled = true;
            revComboBox.Location = new Point(84, 11);
            revComboBox.Name = "revComboBox";
            revComboBox.RightToLeft = RightToLeft.No;
            revComboBox.Size = new Size(364, 20);
            revComboBox.TabIndex = 3;
            toolTipProvider.SetToolTip(revComboBox, "Revision hash in COI repository");
            revComboBox.SelectedIndexChanged += new EventHandler(RevisionComboBox_SelectedIndexChanged);
            // 
            // buttonLog
            // 
            buttonLog.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonLog.Location = new Point(454, 9);
            buttonLog.Name = "buttonLog";
            buttonLog.Size = new Size(24, 23);
            buttonLog.TabIndex = 4;
            buttonLog.Text = "...";
            toolTipProvider.SetToolTip(buttonLog, "Use the log tool to visually browse COI repository");
            buttonLog.UseVisualStyleBackColor = true;
            buttonLog.Click += new EventHandler(buttonLog_Click);
            // 
            // RemoveDerivedCheckBox
            // 
            RemoveDerivedCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            RemoveDerivedCheckBox.AutoSize = true;
            RemoveDerivedCheckBox.Location = new Point(15, 168);
            RemoveDerivedCheckBox.Name = "RemoveDerivedCheckBox";
            RemoveDerivedCheckBox.Size = new Size(141, 17);
            RemoveDerivedCheckBox.TabIndex = 13;
            RemoveDerivedCheckBox.Text = "Remove derived objects";
            toolTipProvider.SetToolTip(RemoveDerivedCheckBox, "Remove all derived objects, too");
            RemoveDerivedCheckBox.UseVisualStyleBackColor = true;
            // 
            // StripCheckBox
            // 
            StripCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            StripCheckBox.AutoSize = true;
            StripCheckBox.Location = new Point(162, 168);
            StripCheckBox.Name = "StripCheckBox";
            StripCheckBox.Size = new Size(126, 17);
            StripCheckBox.TabIndex = 14;
            StripCheckBox.Text = "Delete commits (strip)";
            toolTipProvider.SetToolTip(StripCheckBox, "Delete commits permanently from COI repository (equals hg strip)");
            StripCheckBox.UseVisualStyleBackColor = true;
            StripCheckBox.CheckedChanged += new EventHandler(StripCheckBox_CheckedChanged);
            // 
            // DerivedGroupBox
            // 
            DerivedGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DerivedGroupBox.Controls.Add(derivedTree);
            DerivedGroupBox.Location = new Point(12, 37);
            DerivedGroupBox.Name = "DerivedGroupBox";
            DerivedGroupBox.Size = new Size(471, 124);
            DerivedGroupBox.TabIndex = 15;
            DerivedGroupBox.TabStop = false;
            DerivedGroupBox.Text = "Current and derived objects";
            // 
            // derivedTree
            // 
            derivedTree.AllowColumnReorder = true;
            derivedTree.BackColor = SystemColors.Window;
            derivedTree.DefaultToolTipProvider = null;
            derivedTree.Dock = DockStyle.Fill;
            derivedTree.DragDropMarkColor = Color.Black;
            derivedTree.FullRowSelect = true;
            derivedTree.HideSelection = true;
            derivedTree.LineColor = SystemColors.ControlDark;
            derivedTree.Location = new Point(3, 16);
            derivedTree.Model = null;
            derivedTree.Name = "derivedTree";
            derivedTree.SelectedNode = null;
            derivedTree.ShowNodeToolTips = true;
            derivedTree.Size = new Size(465, 105);
            derivedTree.TabIndex = 0;
            derivedTree.Text = "treeViewAdv1";
            derivedTree.UseColumns = true;
            derivedTree.DoubleClick += new EventHandler(derivedTree_DoubleClick);
            // 
            // RemoveForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            AutoScrollMinSize = new Size(440, 155);
            CancelButton = buttonCancel;
            ClientSize = new Size(492, 196);
            ControlBox = false;
            Controls.Add(DerivedGroupBox);
            Controls.Add(StripCheckBox);
            Controls.Add(RemoveDerivedCheckBox);
            Controls.Add(buttonLog);
            Controls.Add(revComboBox);
            Controls.Add(label4);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(500, 230);
            Name = "RemoveForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            Text = "Remove object";
            Load += new EventHandler(RemoveForm_Load);
            DerivedGroupBox.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        public RemoveForm(Database database)
        {
            // -1 means no preselected revision; the Load handler then falls back to the newest
            // one.
            SelectedRevisionIndex = -1;
            InitializeComponent();

            this.database = database;

            // --- Derived tree ---
            var addonColumn = new TreeColumn();
            var authorColumn = new TreeColumn();
            var versionColumn = new TreeColumn();
            addonColumn.Header = "Addon";
            addonColumn.Width = 100;
            authorColumn.Header = "Author";
            authorColumn.Width = 50;
            versionColumn.Header = "Version";
            versionColumn.Width = 50;

            derivedTree.Columns.Add(addonColumn);
            derivedTree.Columns.Add(authorColumn);
            derivedTree.Columns.Add(versionColumn);

            var addonName = new NodeTextBox();
            var addonAuthor = new NodeTextBox();
            var addonVersion = new NodeTextBox();
            addonName.DataPropertyName = "Name";
            addonName.ParentColumn = addonColumn;
            addonName.EditEnabled = false;
            addonName.DisplayHiddenContentInToolTip = true;

            addonAuthor.DataPropertyName = "Author";
            addonAuthor.ParentColumn = authorColumn;
            addonAuthor.EditEnabled = false;
            addonAuthor.DisplayHiddenContentInToolTip = true;

            addonVersion.DataPropertyName = "Version";
            addonVersion.ParentColumn = versionColumn;
            addonVersion.EditEnabled = false;
            addonVersion.DisplayHiddenContentInToolTip = true;

            derivedTree.NodeControls.Add(addonName);
            derivedTree.NodeControls.Add(addonAuthor);
            derivedTree.NodeControls.Add(addonVersion);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (Strip)
            {
                // The warning counts the child revisions of the selected revision and its derived
                // objects; choosing Cancel returns and leaves the form open.
                var derived = database.AddonDerived(Revision).Length;
                if (MessageBox.Show(this, "You are about to delete " + database.RevisionChilds(Revision).Length + " commits" +
                    (derived > 0 ? " with " + derived + " objects " : " ") + "permanently!", "Local COI", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    return;
                }
            }

            DialogResult = DialogResult.OK;

            Result = FormResult.Delete;
            Close();
        }

        private void buttonLog_Click(object sender, EventArgs e)
        {
            // Retry together with Result Log tells the caller that the log tool was requested
            // instead of a removal.
            DialogResult = DialogResult.Retry;

            Result = FormResult.Log;
            Close();
        }

        public FormResult Result { get; private set; }
        /// <summary>
        /// Holds a database revision index, not a combo position, both as input before Load and as
        /// output after each selection change.
        /// </summary>
        public int SelectedRevisionIndex { get; set;}

        private void RemoveForm_Load(object sender, EventArgs e)
        {
            var items = revComboBox.Items;
            items.Clear();

            // Newest revision goes first: with RevisionCount 5 the items are revisions 4, 3, 2, 1,
            // 0, each shown as the index padded to six characters, a colon and the hash.
            for (var i = database.RevisionCount - 1; i >= 0; i--)
            {
                var revision = database[i];
                items.Add(i.ToString().PadRight(6) + ":" + revision.Hash);
            }

            if (items.Count > 0)
            {
                // A negative or too large index selects position 0, the newest revision;
                // otherwise, with RevisionCount 5 and index 1, position 5 - 1 - 1 = 3 is selected.
                if (items.Count <= SelectedRevisionIndex || SelectedRevisionIndex < 0)
                {
                    revComboBox.SelectedIndex = 0;
                    SelectedRevisionIndex = database.RevisionCount - 1;
                }
                else
                {
                    revComboBox.SelectedIndex = database.RevisionCount - 1 - SelectedRevisionIndex;
                }
            }

            // Called directly so the tree and SelectedRevisionIndex are set even when no change
            // event fired, such as with an empty list.
            RevisionComboBox_SelectedIndexChanged(this, null);
        }

        private void RevisionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the model first leaves the tree empty when nothing is selected.
            derivedTree.Model = null;
            SelectedRevisionIndex = database.RevisionCount - 1 - revComboBox.SelectedIndex;
            if (revComboBox.SelectedIndex < 0)
            {
                return;
            }

            var revision = database[SelectedRevisionIndex];
            Addon = revision.Addon;
            derivedModel = new DerivedAddonTreeModel();
            // When this revision has its own addon, removing derived objects is optional unless
            // strip is checked, which forces it on.
            if (Addon != null)
            {
                derivedModel.UnknownRoot = null;
                derivedModel.Add(Addon.Revision, Addon);
                RemoveDerivedCheckBox.Enabled = !StripCheckBox.Checked;
                RemoveDerivedCheckBox.Checked = StripCheckBox.Checked;
            }
            else
            {
                // A revision without its own addon gets a placeholder root named by its hash, then
                // the addons found below it, and derived removal is forced on.
                derivedModel.UnknownRoot = new UnknownNode(revision.Hash);
                AddChildAddons(revision);
                RemoveDerivedCheckBox.Enabled = false;
                RemoveDerivedCheckBox.Checked = true;
            }
            derivedTree.Model = derivedModel;
        }

        private void AddChildAddons(Revision revision)
        {
            // Descends depth first and stops on each branch at the first child carrying an addon,
            // so addons below that child are not added here.
            foreach (var child in revision.Childs)
            {
                if (child.Addon != null)
                {
                    derivedModel.Add(child.Hash, child.Addon);
                }
                else
                {
                    AddChildAddons(child);
                }
            }
        }

        public Addon Addon { get; private set; }

        /// <summary>
        /// Read from the combo at call time rather than from SelectedRevisionIndex.
        /// </summary>
        public Revision Revision { get { return database[database.RevisionCount - 1 - revComboBox.SelectedIndex]; } }

        public bool Strip { get { return StripCheckBox.Checked; } }

        public bool All { get { return RemoveDerivedCheckBox.Checked; } }

        private void derivedTree_DoubleClick(object sender, EventArgs e)
        {
            // Tag holds the addon for addon nodes; any other node yields null.
            var addon = derivedTree.SelectedNode == null ? null : derivedTree.SelectedNode.Tag as Addon;
            if (addon == null)
            {
                return;
            }
            // Only an add-on node selects a revision; others, such as the unknown root, do nothing.
            // The explicit call below refreshes the tree even when the index did not change and no
            // event fired.
            revComboBox.SelectedIndex = database.RevisionCount - 1 - addon.RevisionIndex;
            RevisionComboBox_SelectedIndexChanged(sender, e);
        }

        private void StripCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Stripping deletes the commits, so derived removal is forced on; unchecking restores
            // the choice only when the revision has its own addon, otherwise it stays forced as
            // the selection handler set it.
            if (StripCheckBox.Checked)
            {
                RemoveDerivedCheckBox.Enabled = false;
                RemoveDerivedCheckBox.Checked = true;
            }
            else
            {
                if (Addon != null)
                {
                    RemoveDerivedCheckBox.Enabled = true;
                    RemoveDerivedCheckBox.Checked = false;
                }
            }
        }
    }
}
