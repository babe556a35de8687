/*
 * Tree model that shows every stored add-on at the root and lists an add-on's dependencies as its
 * children.
 */
using System.Collections;
using System.Collections.Generic;
using Aga.Controls.Tree;

namespace COIClient
{
	public class DependenciesAddonTreeModel : AddonTreeModel, ITreeModel
	{
		public override IEnumerable Childs(Addon addon)
		{
			return addon.Dependencies;
		}

		public override IEnumerable Root
		{
			get
			{
				return this.Values;
			}
		}
	}

}
