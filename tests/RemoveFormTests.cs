/*
 * UI tests of RemoveForm, run on the shared repository. They drive the revision combo box, the
 * check boxes, the log button and double-clicks on the tree, then read the derived tree's rows and
 * the form's properties.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Xunit;

namespace COIClient.Tests
{
	public class RemoveFormTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a freshly loaded Database
		/// and a new form.
		/// </summary>
		private readonly Database database = Program.Load(Repo.Shared.Value);
		private readonly RemoveForm form;

		public RemoveFormTests()
		{
			form = new RemoveForm(database);
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private T Find<T>(string name) where T : Control
		{
			return (T)form.Controls.Find(name, true).Single();
		}

		private string[] Rows()
		{
			// Leading spaces indent each tree level, so they are trimmed to compare names only.
			return Find<TreeViewAdv>("derivedTree").Items.Cast<ListViewItem>().Select(item => item.Text.Trim()).ToArray();
		}

		private void Select(int revisionIndex)
		{
			// The combo box lists revisions newest first. With five revisions, revision 1 sits at
			// index 5 - 1 - 1 = 3.
			Find<ComboBox>("revComboBox").SelectedIndex = database.RevisionCount - 1 - revisionIndex;
		}

		private void DoubleClickRow(int row)
		{
			var tree = Find<TreeViewAdv>("derivedTree");
			tree.SelectedNode = (TreeNodeAdv)tree.Items[row].Tag;
			// OnDoubleClick is protected, so it is called through reflection after the row is
			// selected.
			typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void ListsRevisionsNewestFirstWithTheDerivedTree()
		{
			form.Show();
			var revisions = Find<ComboBox>("revComboBox");
			var derived = Find<CheckBox>("RemoveDerivedCheckBox");

			Assert.Equal(new[] { "4", "3", "2", "1", "0" }, revisions.Items.Cast<string>().Select(item => item.Split(':')[0].Trim()));
			Assert.EndsWith(database[4].Hash, (string)revisions.Items[0]);
			Assert.Same(database[4], form.Revision);
			Assert.Equal(new[] { "Gamma" }, Rows());
			Select(2);
			Assert.Equal(new[] { "Beta", "Gamma" }, Rows());
			Assert.True(derived.Enabled);
			Assert.False(form.All);

			Select(0);
			// Revision 0 has no add-on, so the tree gets an UNKNOWN root and Gamma appears under
			// both Alpha and Beta. The remove-derived box is forced on and locked.
			Assert.Equal(new[] { "UNKNOWN", "Alpha", "Gamma", "Beta", "Gamma" }, Rows());
			Assert.False(derived.Enabled);
			Assert.True(form.All);
		}

		[Fact]
		public void StripForcesAndLocksRemoveDerived()
		{
			form.Show();
			var strip = Find<CheckBox>("StripCheckBox");
			var derived = Find<CheckBox>("RemoveDerivedCheckBox");

			strip.Checked = true;
			Assert.True(form.Strip && form.All);
			Assert.False(derived.Enabled);
			// Strip keeps All forced on even after another revision is chosen.
			Select(1);
			Assert.True(form.All);
			Assert.False(derived.Enabled);
			strip.Checked = false;
			Assert.False(form.All);
			Assert.True(derived.Enabled);
			// Revision 3, the merge, has no add-on, so All stays forced on after strip is turned
			// off again.
			Select(3);
			strip.Checked = true;
			strip.Checked = false;
			Assert.True(form.All);
			Assert.False(derived.Enabled);
		}

		[Fact]
		public void LogClosesWithRetryAndComesBackAtThePresetRevision()
		{
			form.SelectedRevisionIndex = 1;
			form.Show();
			Assert.Same(database[1], form.Revision);
			Assert.Equal(new[] { "Alpha", "Gamma" }, Rows());

			Find<Button>("buttonLog").PerformClick();

			Assert.Equal(DialogResult.Retry, form.DialogResult);
			Assert.Equal(FormResult.Log, form.Result);
			// The index is kept so that Main can reopen the dialog at the same revision after the
			// log tool closes.
			Assert.Equal(1, form.SelectedRevisionIndex);
		}

		[Fact]
		public void DoubleClickSelectsAnAddonsRevisionOnly()
		{
			form.Show();
			Select(0);

			// Row 0 is the UNKNOWN node, which has no revision of its own, so the selection and
			// the rows stay as they are.
			DoubleClickRow(0);
			Assert.Same(database[0], form.Revision);
			Assert.Equal(5, Rows().Length);

			// Row 3 is Beta, so revision 2 is selected and the tree is rebuilt from it.
			DoubleClickRow(3);
			Assert.Same(database[2], form.Revision);
			Assert.Equal(new[] { "Beta", "Gamma" }, Rows());
		}
	}
}
