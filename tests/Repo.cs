using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace COIClient.Tests
{
	/// <summary>
	/// Makes a small COI repository with hg: 0 the first commit; 1 Alpha and 2 Beta on it; 3 merges
	/// them; 4 Gamma on the merge.
	/// </summary>
	internal static class Repo
	{
		public static readonly Lazy<string> Shared = new Lazy<string>(Create);

		public static string Create()
		{
			var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			Hg(dir, "init");
			Commit(dir, "Alice", "Initial COI");
			Commit(dir, "Alice", "Addon Alpha 1.0");
			Hg(dir, "update 0");
			Commit(dir, "Bob", "Addon Beta 2.1");
			Hg(dir, "merge 1");
			Commit(dir, "Alice", "Merge");
			Commit(dir, "Alice", "Addon Gamma 0.3");
			return dir;
		}

		public static int Hg(string dir, string command)
		{
			return new Executor(command, dir, IntPtr.Zero).Execute();
		}

		private static void Commit(string dir, string user, string message)
		{
			File.WriteAllText(Path.Combine(dir, message), message);
			Assert.Equal(0, Hg(dir, "commit -A -u " + user + " -m \"" + message + "\""));
		}
	}
}
