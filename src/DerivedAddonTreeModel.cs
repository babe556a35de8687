/*
 * Builds a tree where each addon's children are its Derived collection and the top level is either
 * all stored addons or one UnknownRoot node.
 */
using System.Collections.Generic;

namespace COIClient {
	public class DerivedAddonTreeModel : AddonTreeModel {
		public override System.Collections.IEnumerable Childs(Addon addon) {
			return addon.Derived;
		}

		public override System.Collections.IEnumerable Root {
			get {
                                // When no UnknownRoot is set, the stored addons form the top
                                // level.
                                if (UnknownRoot == null)
                                {
                                    return Values;
                                }
                                else
                                {
                                    return new UnknownNode[]{UnknownRoot};
                                }
			}
		}

        public UnknownNode UnknownRoot { get; set; }
	}
}
