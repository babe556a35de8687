/*
 * Tests of the static Program steps against a real hg repository built by Repo. They cover loading
 * revisions and add-ons, stripping, removal, the Executor's line and exit-code handling, and
 * reading the selected local repository from a settings file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Xunit;

namespace COIClient.Tests
{
	public class ProgramTests
	{
		[Fact]
		public void LoadReadsRevisionsParentsAndAddons()
		{
			var database = Program.Load(Repo.Shared.Value);

			Assert.Equal(5, database.RevisionCount);
			Assert.True(database[0].IsRoot);
			Assert.Null(database[0].Addon);
			Assert.Equal(new[] { database[1], database[2] }, database[3].Parents);
			// Revision 3's message is the single word "Merge", so it carries no add-on.
			Assert.Null(database[3].Addon);
			var gamma = database[4].Addon;
			Assert.Equal(new[] { "Gamma", "Alice", "0.3", database[4].Hash, "4" },
				new[] { gamma.Name, gamma.Author, gamma.Version, gamma.Revision, gamma.RevisionIndex.ToString() });
			// Gamma's parent is the merge, which has no add-on, so its dependencies are the
			// add-ons of the merge's parents.
			Assert.Equal(new[] { database[1].Addon, database[2].Addon }, gamma.Dependencies.ToArray());
			Assert.Same(database[2].Addon, database[new AddonKey { "Beta", "Bob", "2.1" }]);
		}

		[Fact]
		public void StripDeletesTheRevisionAndItsDescendants()
		{
			// Strip rewrites history, so this test uses a fresh repository rather than the shared
			// one, which the other tests read.
			var repo = Repo.Create();
			var database = Program.Load(repo);
			var output = new StringWriter();
			Console.SetOut(output);

			// Stripping revision 2 also removes 3 and 4, which descend from it. Strip writes each
			// hg output line to the console, and that is where the backup message is caught.
			Assert.Equal(0, Program.Strip(repo, database[2]));

			Assert.Contains("saved backup bundle", output.ToString());
			var left = Program.Load(repo);
			Assert.Equal(new[] { database[0].Hash, database[1].Hash }, new[] { left[0].Hash, left[1].Hash });
			Assert.Equal(2, left.RevisionCount);
		}

		[Fact]
		public void RemoveTakesTheRevisionsAddonOrAllDerived()
		{
			var database = Program.Load(Repo.Shared.Value);
			var output = new StringWriter();
			Console.SetOut(output);

			Program.Remove(database, database[4], false);
			// With all set, revision 2's derived add-ons are Beta and then Gamma. Gamma is
			// reported again even though the first call already removed it.
			Program.Remove(database, database[2], true);

			// The carriage returns are dropped so the text compares the same whatever newline
			// Console.WriteLine writes.
			Assert.Equal("Removed Gamma Alice 0.3\nRemoved Beta Bob 2.1\nRemoved Gamma Alice 0.3\n", output.ToString().Replace("\r", ""));
			Assert.Equal(new[] { "Alpha" }, database.Addons.Select(addon => addon.Name));
		}

		[Fact]
		public void ExecutorHandsOnEachLineAndReturnsTheExitCode()
		{
			var lines = new List<string>();
			var executor = new Executor("log -r 0:1 --template \"{rev}\\n\"", Repo.Shared.Value, IntPtr.Zero);
			executor.OutputLineRead += lines.Add;

			Assert.Equal(0, executor.Execute());
			Assert.Equal(new[] { "0", "1" }, lines);
			// The shared repository has only five revisions, so asking for revision 99 makes hg
			// fail with a nonzero exit code.
			Assert.NotEqual(0, Repo.Hg(Repo.Shared.Value, "log -r 99"));
			// help config prints a long text, and the test requires Execute to return within a
			// minute even so.
			Assert.True(Task.Run(() => Repo.Hg(Repo.Shared.Value, "help config")).Wait(60000));
		}

		[Fact]
		public void SettingsRoundTripAndNameTheSelectedLocalRepository()
		{
			// Items and ItemsElementName are parallel arrays. Two items are Local, and only the
			// second is Selected, so Repository has to skip the Branch and Remote items as well as
			// the unselected Local one.
			var settings = new Settings
			{
				UserName = "Alice",
				Expanded = true,
				ExpandedSpecified = true,
				Items = new object[] { new SettingsWindow(), new ToolsType(), new ItemType { Value = "b" }, new ItemType { Value = "other" }, new ItemType { Value = "coi", Selected = true, SelectedSpecified = true }, new ItemType { Value = "r" } },
				ItemsElementName = new[] { ItemsChoiceType.Window, ItemsChoiceType.Tools, ItemsChoiceType.Branch, ItemsChoiceType.Local, ItemsChoiceType.Local, ItemsChoiceType.Remote },
			};
			var path = Path.GetTempFileName();
			var serializer = new XmlSerializer(typeof(Settings));
			using (var stream = File.Create(path))
			{
				serializer.Serialize(stream, settings);
			}

			Settings read;
			using (var stream = File.OpenRead(path))
			{
				read = (Settings)serializer.Deserialize(stream);
			}
			Assert.Equal("Alice", read.UserName);
			Assert.True(read.Expanded);
			Assert.Equal(settings.ItemsElementName, read.ItemsElementName);
			Assert.IsType<SettingsWindow>(read.Items[0]);
			Assert.Equal(new[] { "b", "other", "coi", "r" }, read.Items.Skip(2).Cast<ItemType>().Select(item => item.Value));
			Assert.Equal("coi", Program.Repository(path));
		}
	}
}
