using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace COIClient
{
	/// <summary>
	/// The start: loads the selected local COI repository, shows the remove dialog and carries out
	/// how it was closed.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			var repo = Repository(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml"));
			var database = Load(repo);
			var selectedRevisionIndex = -1;

			while (true)
			{
				var form = new RemoveForm(database) { SelectedRevisionIndex = selectedRevisionIndex };
				var result = form.ShowDialog();

				if (result == DialogResult.Retry)
				{
					// The log tool runs until it is closed; then the dialog shows the same revision.
					new Executor("log", repo, IntPtr.Zero, "thg", true).Execute();
					selectedRevisionIndex = form.SelectedRevisionIndex;
					continue;
				}

				if (result == DialogResult.OK)
				{
					if (form.Strip)
					{
						Strip(repo, form.Revision);
					}
					else
					{
						Remove(database, form.Revision, form.All);
					}
				}
				return;
			}
		}

		/// <summary>
		/// Reads the settings file and returns the value of its selected Local item.
		/// </summary>
		public static string Repository(string settingsPath)
		{
			Settings settings;
			using (var stream = File.OpenRead(settingsPath))
			{
				settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
			}

			return settings.Items.Where((item, i) => settings.ItemsElementName[i] == ItemsChoiceType.Local)
				.Cast<ItemType>().First(item => item.Selected).Value;
		}

		/// <summary>
		/// Loads every revision of the repository, oldest first, with the add-ons that the commits
		/// named "Addon NAME VERSION" carry.
		/// </summary>
		public static Database Load(string repo)
		{
			var database = new Database();
			var executor = new Executor("log -r \"all()\" --template \"{rev}\\t{node}\\t{p1rev}\\t{p2rev}\\t{author}\\t{desc|firstline}\\n\"", repo, IntPtr.Zero);
			executor.OutputLineRead += line =>
			{
				var fields = line.Split(new[] { '\t' }, 6);
				var words = fields[5].Split(' ');
				var addon = words.Length == 3 && words[0] == "Addon" ? new Addon(fields[1], fields[4], words[2], words[1], null) : null;
				var parents = new[] { fields[2], fields[3] }.Select(int.Parse).Select(index => index < 0 ? null : database[index]).ToArray();

				database.AddRevision(new Revision(int.Parse(fields[0]), fields[1], addon, parents));
				if (addon != null)
				{
					database.AddAddon(addon);
				}
			};
			executor.Execute();
			return database;
		}

		/// <summary>
		/// Deletes the revision and its descendants from the repository with hg strip.
		/// </summary>
		public static int Strip(string repo, Revision revision)
		{
			var executor = new Executor("--config extensions.strip= strip -r " + revision.Hash, repo, IntPtr.Zero);
			executor.OutputLineRead += Console.WriteLine;
			return executor.Execute();
		}

		/// <summary>
		/// Removes the revision's add-on, or with all every add-on derived from the revision.
		/// </summary>
		public static void Remove(Database database, Revision revision, bool all)
		{
			foreach (var addon in all ? database.AddonDerived(revision) : new[] { revision.Addon })
			{
				database.RemoveAddon(addon);
				Console.WriteLine("Removed " + addon.Name + " " + addon.Author + " " + addon.Version);
			}
		}
	}
}
