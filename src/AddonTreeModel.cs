/*
 * Stores addons by string key and exposes them as a tree model. GetChildren returns the subclass's
 * Root for an empty path, every stored addon when the last node is not an Addon, and otherwise the
 * subclass's Childs for that addon.
 */
using System;
using System.Collections;

using System.Collections.Generic;

namespace COIClient {
	public abstract class AddonTreeModel : Dictionary<string, Addon>, Aga.Controls.Tree.ITreeModel {
		#region ITreeModel Members

		public abstract IEnumerable Childs(Addon addon);
		public abstract IEnumerable Root { get; }
		public IEnumerable GetChildren(Aga.Controls.Tree.TreePath treePath) {
			if (treePath.IsEmpty()) return Root;

			Addon addon = treePath.LastNode as Addon;
			// Any other last node gets every stored addon as its children.
			if (addon == null) return Values;

			return Childs(addon);
		}

		/// <summary>
		/// The answer depends only on whether the dictionary is empty, not on the path.
		/// </summary>
		public bool IsLeaf(Aga.Controls.Tree.TreePath treePath) {
			return Count == 0;
		}

		public event EventHandler<Aga.Controls.Tree.TreeModelEventArgs> NodesChanged;
		public event EventHandler<Aga.Controls.Tree.TreeModelEventArgs> NodesInserted;
		public event EventHandler<Aga.Controls.Tree.TreeModelEventArgs> NodesRemoved;
		public event EventHandler<Aga.Controls.Tree.TreePathEventArgs> StructureChanged;

		#endregion
	}
}
