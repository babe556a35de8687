/*
 * Stores revisions in the order added, groups merge revisions under their add-on list, and indexes
 * add-ons twice: by a (name, author, version) key and in an author → name → version tree.
 * RevisionChilds and AddonDerived walk a revision's Childs recursively. Each walk collects into a
 * field dictionary keyed by revision hash, so a revision reached by several paths is kept once.
 * Those fields are replaced at the start of each call.
 */
using System;
using System.Collections.Generic;

namespace COIClient
{
	public class Database
	{
		private readonly List<Revision> localRevisions;

		private readonly Dictionary<MergeKey, List<Revision>> localMergesByList;

		private readonly Dictionary<AddonKey, Addon> addonsByKey;
		private readonly Dictionary<string, Dictionary<string, Dictionary<string, Addon>>> addonsByAuthor;

		private Dictionary<string, Revision> revisions;
		private Dictionary<string, Addon> addons;

		public Database()
		{
			this.localRevisions = new List<Revision>();
			this.localMergesByList = new Dictionary<MergeKey, List<Revision>>();
			this.addonsByKey = new Dictionary<AddonKey, Addon>();
			this.addonsByAuthor = new Dictionary<string, Dictionary<string, Dictionary<string, Addon>>>();
		}

		/// <summary>
		/// Only the four stores are emptied. Add-ons keep state already written into them, such as
		/// RevisionIndex and IsVisible.
		/// </summary>
		public void Clear()
		{
			this.localRevisions.Clear();
			this.localMergesByList.Clear();
			this.addonsByKey.Clear();
			this.addonsByAuthor.Clear();
		}

		public void AddRevision(Revision revision)
		{
			this.localRevisions.Add(revision);

			var addon = revision.Addon;
			if (addon != null)
			{
				addon.RevisionIndex = revision.Index;
				addon.IsVisible = true;
			}

			if (revision.IsAddonMerge)
			{
				var key = revision.Addons;

				// A merge with an empty add-on list is not grouped.
				if (key.Count > 0)
				{
					if (this.localMergesByList.ContainsKey(key))
					{
						var items = this.localMergesByList[key];

						// Adding the same revision twice leaves it in the group once.
						if (!items.Contains(revision))
						{
							items.Add(revision);
						}
					}
					else
					{
						this.localMergesByList.Add(key, new List<Revision>(new[] { revision }));
					}
				}
			}
		}

		public Revision this[int index]
		{
			get
			{
				// An index past the end gives null. A negative index reaches the list indexer,
				// which throws.
				if(index < this.localRevisions.Count)
				{
					return this.localRevisions[index];
				}

				return null;
			}
		}

		public Addon this[AddonKey key]
		{
			get
			{
				if (!this.addonsByKey.ContainsKey(key))
				{
					return null;
				}
				
				return this.addonsByKey[key];
			}
		}

		public List<Revision> this[MergeKey key]
		{
			get
			{
				if (!this.localMergesByList.ContainsKey(key))
				{
					return null;
				}

				return this.localMergesByList[key];
			}
		}

		public void AddAddon(Addon addon)
		{
			// Key order is name, author, version. Dictionary.Add throws on a duplicate key, while
			// the author tree below overwrites the same version silently.
			var key = new AddonKey {addon.Name, addon.Author, addon.Version};

			this.addonsByKey.Add(key, addon);

			if(this.addonsByAuthor.ContainsKey(addon.Author))
			{
				var addonsByName = this.addonsByAuthor[addon.Author];

				if(addonsByName.ContainsKey(addon.Name))
				{
					addonsByName[addon.Name][addon.Version] = addon;
				}
				else
				{
					addonsByName.Add(addon.Name, new Dictionary<string, Addon>{{addon.Version, addon}});
				}
			}
			else
			{
				this.addonsByAuthor.Add(addon.Author, new Dictionary<string, Dictionary<string, Addon>> { { addon.Name, new Dictionary<string, Addon> { { addon.Version, addon } } } });
			}
		}

		/// <summary>
		/// Only the key index is updated, so Authors, AuthorAddons and AuthorAddonVersions still
		/// return this add-on.
		/// </summary>
		public void RemoveAddon(Addon addon)
		{
			var key = new AddonKey { addon.Name, addon.Author, addon.Version };

			this.addonsByKey.Remove(key);
		}

		public int RevisionCount
		{
			get
			{
				return this.localRevisions.Count;
			}
		}

		public IEnumerable<string> Authors
		{
			get
			{
				return this.addonsByAuthor.Keys;
			}
		}

		/// <summary>
		/// An unknown author gives null, not an empty sequence.
		/// </summary>
		public IEnumerable<string> AuthorAddons(string author)
		{
			if(!this.addonsByAuthor.ContainsKey(author))
			{
				return null;
			}

			return this.addonsByAuthor[author].Keys;
		}

		public IEnumerable<string> AuthorAddonVersions(string author, string addon)
		{
			if (!this.addonsByAuthor.ContainsKey(author))
			{
				return null;
			}

			var authorAddons = this.addonsByAuthor[author];

			if (!authorAddons.ContainsKey(addon))
			{
				return null;
			}

			return authorAddons[addon].Keys;
		}

		/// <summary>
		/// The result includes the start revision. Example: A has children B and C, and both have
		/// child D. D is visited twice but stored once, giving four entries.
		/// </summary>
		public Revision[] RevisionChilds(Revision revision)
		{
			this.revisions = new Dictionary<string, Revision>();
			GetChilds(revision);

			var result = new Revision[this.revisions.Values.Count];
			this.revisions.Values.CopyTo(result, 0);
			return result;
		}

		private void GetChilds(Revision revision)
		{
			this.revisions[revision.Hash] = revision;

			foreach(var child in revision.Childs)
			{
				GetChilds(child);
			}
		}

		public Addon[] AddonDerived(Revision revision)
		{
			this.addons = new Dictionary<string, Addon>();
			GetDerived(revision);

			var result = new Addon[this.addons.Values.Count];
			this.addons.Values.CopyTo(result, 0);
			return result;
		}

		/// <summary>
		/// A revision without an add-on adds nothing itself but is still walked for its children.
		/// </summary>
		private void GetDerived(Revision revision)
		{
			if(revision.Addon != null)
			{
				this.addons[revision.Hash] = revision.Addon;
			}

			foreach (var child in revision.Childs)
			{
				GetDerived(child);
			}
		}

		public IEnumerable<Addon> Addons
		{
			get
			{
				return this.addonsByKey.Values;
			}
		}
	}
}
