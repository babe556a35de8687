/*
 * Compares two string lists element by element. The hash uses only the first element, so keys
 * sharing a first element land together and are told apart by Equals.
 */
using System.Collections.Generic;

namespace COIClient
{
	public class AddonKey : List<string>
	{
		public override bool Equals(object obj)
		{
			var key = obj as List<string>;

			if (key == null)
			{
				return base.Equals(obj);
			}

			if(key.Count != Count)
			{
				return false;
			}

			for (var i = 0; i < Count; ++i)
			{
				if (key[i] != this[i])
				{
					return false;
				}
			}

			return true;
		}

		public override int GetHashCode()
		{
			if (Count > 0)
			{
				return this[0].GetHashCode();
			}
			
			return base.GetHashCode();
		}
	}
}
