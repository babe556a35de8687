/*
 * Builds one node of a revision graph with up to two parents, collecting the addons its parents
 * carry into a merge key and linking itself into each parent's child list. A parent contributes
 * its own addon if set, otherwise the addons it inherited, so addon sets flow down the graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace COIClient
{
    public class Revision
    {
        public Addon Addon { get; private set; }
        public MergeKey Addons { get; private set; }
        public List<Revision> Parents { get; private set; }
        public List<Revision> Childs { get; private set; }
        public bool IsRoot { get; private set; }
        public bool IsLeaf { get; private set; }
        public int Index { get; private set; }
        public bool IsAddonMerge { get; private set; }
        public string Hash { get; private set; }

        public Revision(int index, string hash, Addon addon, Revision[] parents)
        {
            IsRoot = true;
            IsLeaf = true;

            Index = index;
            Hash = hash;
            Addon = addon;

            Parents = new List<Revision>();

            // parents needs at least two slots, and either may be null.
            IsAddonMerge = (parents[0] != null) && (parents[1] != null);
            Addons = new MergeKey();
            // If the first parent has the higher index, the loop visits the parents swapped:
            // indices 7 and 3 put the parent with index 3 first in Parents and Addons.
            bool invalidOrder = IsAddonMerge && (parents[0].Index > parents[1].Index);

            for (int i = 0; i < 2; ++i)
            {
                Revision revision = parents[invalidOrder ? 1 - i : i];
                if (revision != null)
                {
                    // A parent carrying no addon at all cancels the addon-merge flag.
                    if (revision.Addons.Count > 0 || revision.Addon != null)
                    {
                        if (revision.Addon != null)
                            Addons.Add(revision.Addon);
                        else
                            foreach (Addon parentAddon in revision.Addons)
                                Addons.Add(parentAddon);
                    }
                    else
                        IsAddonMerge = false;

                    Parents.Add(revision);
                    IsRoot = false;
                }
            }

            // The new revision's own addon records the inherited addons as its dependencies.
            if (addon != null)
                addon.AddDependencies(Addons);

            Childs = new List<Revision>();
            // Linking back to the parents makes them non-leaves.
            foreach (Revision revision in Parents)
            {
                revision.Childs.Add(this);
                revision.IsLeaf = false;
            }
        }
    }
}
