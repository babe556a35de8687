/*
 * Holds a revision string as Version next to a fixed author and name, in the same
 * Author/Version/Name shape as Addon.
 */
using System;

namespace COIClient
{
	public class UnknownNode
	{
		public UnknownNode(string revision)
		{
			Version = revision;

			Author = "COI";

			Name = "UNKNOWN";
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
	}
}
