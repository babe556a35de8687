/*
 * Holds an add-on's revision, author, version and name, plus two-way links to the add-ons it
 * depends on and those derived from it. AddDependencies fills both sides of each link, and the
 * IsActive setter uses them to spread changes: activating turns on every dependency, and
 * deactivating turns off every derived add-on. IsLeaf and IsRoot read the active flags along those
 * links. StateImage picks an icon by State.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace COIClient
{
	public class Addon
	{
		private readonly Dictionary<string, Addon> dependenciesById;

		private readonly Dictionary<string, Addon> derivedById;
	
		private bool isActive;

		private readonly ImageList imageList;

		public Addon(string revision, string author, string version, string name, ImageList imageList)
		{
			this.Revision = revision;
			this.Author = author;
			this.Version = version;
			this.Name = name;

			this.imageList = imageList;

			this.dependenciesById = new Dictionary<string, Addon>();
			this.derivedById = new Dictionary<string, Addon>();

			// Stays -1 until Database.AddRevision copies in the index of the revision that carries
			// this add-on.
			this.RevisionIndex = -1;
			this.State = AddonState.Invisible;
		}

		public string Revision
		{
			get; set;
		}

		public string Author
		{
			get; set;
		}

		public string Version
		{
			get; set;
		}

		public string Name
		{
			get; set;
		}

		/// <summary>
		/// Links are keyed by Revision, so a dependency with an already known revision replaces the
		/// earlier entry. The back-link written into the dependency's derivedById lets deactivation
		/// travel up to this add-on.
		/// </summary>
		public void AddDependencies(List<Addon> addons)
		{
			foreach(var addon in addons)
			{
				this.dependenciesById[addon.Revision] = addon;
				addon.derivedById[this.Revision] = this;
			}
		}

		public bool IsActive
		{
			get
			{
				return this.isActive;
			}
			set
			{
				// An add-on already in the state stops the spread, so a cycle of dependencies ends.
				if(this.isActive == value)
				{
					return;
				}

				this.isActive = value;

				if(value)
				{
					foreach(var addon in this.dependenciesById.Values)
					{
						addon.IsActive = true;
					}
				}
				else
				{
					foreach(var addon in this.derivedById.Values)
					{
						addon.IsActive = false;
					}
				}
			}
		}

		public bool IsVisible
		{
			get; set;
		}

		/// <summary>
		/// True only for an active add-on that no active derived add-on builds on.
		/// </summary>
		public bool IsLeaf
		{
			get
			{
				if(!this.isActive)
				{
					return false;
				}

				foreach (var addon in this.derivedById.Values)
				{
					if(addon.isActive)
					{
						return false;
					}
				}

				return true;
			}
		}

		public bool IsRoot
		{
			get
			{
				return this.dependenciesById.Count == 0 && this.isActive;
			}
		}

		public int RevisionIndex
		{
			get; set;
		}

		public Image StateImage
		{
			get
			{
				if(this.State != AddonState.Invisible)
				{
					// The State value is used directly as the image index, so the order of
					// AddonState must match the image list.
					return this.imageList.Images[(int)this.State];
				}

				return null;
			}
		}

		public AddonState State
		{
			get; set;
		}

		public IEnumerable<Addon> Dependencies
		{
			get
			{
				return this.dependenciesById.Values;
			}
		}

		public IEnumerable<Addon> Derived
		{
			get
			{
				return this.derivedById.Values;
			}
		}
	}
}
