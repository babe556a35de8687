using System.Collections.Generic;
using System.Linq;

namespace COIClient
{
	/// <summary>
	/// The add-ons that a revision builds on, in parent order; keys with the same add-ons in the same
	/// order are equal, so merges of the same add-ons share one entry in the Database.
	/// </summary>
	public class MergeKey : List<Addon>
	{
		public override bool Equals(object obj)
		{
			var key = obj as MergeKey;

			return key != null && this.SequenceEqual(key);
		}

		public override int GetHashCode()
		{
			return this.Aggregate(17, (hash, addon) => hash * 31 + addon.GetHashCode());
		}
	}
}
