// Stand-in for the TreeViewAdv control library (Aga.Controls), which no registry here serves: a
// small working replacement, written from COIClient's calls, with only the members it uses.
// TreeViewAdv is a ListView in details view that shows every node of its model as a row, each
// child below its parent and indented, one cell per column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
	public interface ITreeModel
	{
		IEnumerable GetChildren(TreePath treePath);
		bool IsLeaf(TreePath treePath);
		event EventHandler<TreeModelEventArgs> NodesChanged;
		event EventHandler<TreeModelEventArgs> NodesInserted;
		event EventHandler<TreeModelEventArgs> NodesRemoved;
		event EventHandler<TreePathEventArgs> StructureChanged;
	}

	public class TreeModelEventArgs : EventArgs
	{
	}

	public class TreePathEventArgs : EventArgs
	{
	}

	/// <summary>
	/// The nodes from the top of a model down to one node; the empty path stands for the top.
	/// </summary>
	public class TreePath
	{
		private readonly object[] nodes;

		public TreePath(params object[] nodes)
		{
			this.nodes = nodes;
		}

		public bool IsEmpty()
		{
			return nodes.Length == 0;
		}

		public object LastNode
		{
			get { return IsEmpty() ? null : nodes[nodes.Length - 1]; }
		}

		internal TreePath Append(object node)
		{
			return new TreePath(nodes.Concat(new[] { node }).ToArray());
		}
	}

	public class TreeNodeAdv
	{
		public TreeNodeAdv(object tag)
		{
			Tag = tag;
		}

		public object Tag { get; private set; }
	}

	public class TreeColumn : ColumnHeader
	{
		public string Header
		{
			get { return Text; }
			set { Text = value; }
		}
	}

	public class TreeViewAdv : ListView
	{
		private ITreeModel model;

		public TreeViewAdv()
		{
			View = View.Details;
			NodeControls = new List<NodeTextBox>();
		}

		public List<NodeTextBox> NodeControls { get; private set; }

		public object DefaultToolTipProvider { get; set; }

		public Color DragDropMarkColor { get; set; }

		public Color LineColor { get; set; }

		public bool ShowNodeToolTips
		{
			get { return ShowItemToolTips; }
			set { ShowItemToolTips = value; }
		}

		public bool UseColumns
		{
			get { return HeaderStyle != ColumnHeaderStyle.None; }
			set { HeaderStyle = value ? ColumnHeaderStyle.Clickable : ColumnHeaderStyle.None; }
		}

		public ITreeModel Model
		{
			get { return model; }
			set
			{
				model = value;
				BeginUpdate();
				Items.Clear();
				if (model != null)
				{
					AddRows(new TreePath(), 0);
				}
				EndUpdate();
			}
		}

		/// <summary>
		/// The selected row's node, null with none selected.
		/// </summary>
		public TreeNodeAdv SelectedNode
		{
			get { return SelectedItems.Count == 0 ? null : (TreeNodeAdv)SelectedItems[0].Tag; }
			set
			{
				foreach (ListViewItem item in Items)
				{
					item.Selected = item.Tag == value;
				}
			}
		}

		private void AddRows(TreePath path, int level)
		{
			foreach (var node in model.GetChildren(path))
			{
				var cells = Columns.Cast<ColumnHeader>().Select(column => Cell(node, column)).ToArray();
				if (cells.Length > 0)
				{
					cells[0] = new string(' ', 4 * level) + cells[0];
				}
				Items.Add(new ListViewItem(cells) { Tag = new TreeNodeAdv(node) });

				var childPath = path.Append(node);
				if (!model.IsLeaf(childPath))
				{
					AddRows(childPath, level + 1);
				}
			}
		}

		/// <summary>
		/// The value of the property that the column's node control names, read off the node.
		/// </summary>
		private string Cell(object node, ColumnHeader column)
		{
			var control = NodeControls.FirstOrDefault(nodeControl => nodeControl.ParentColumn == column);
			var property = control == null ? null : node.GetType().GetProperty(control.DataPropertyName);
			var value = property == null ? null : property.GetValue(node, null);
			return value == null ? "" : value.ToString();
		}
	}
}

namespace Aga.Controls.Tree.NodeControls
{
	public class NodeTextBox
	{
		public string DataPropertyName { get; set; }

		public TreeColumn ParentColumn { get; set; }

		public bool EditEnabled { get; set; }

		public bool DisplayHiddenContentInToolTip { get; set; }
	}
}
