/*
 * Tests of the add-on graph, run against the Repo repository: 0 first commit, 1 Alpha, 2 Beta, 3
 * merge of both, 4 Gamma. They check that activation spreads to dependencies and derived add-ons,
 * how merge keys match, the author, name and version lookups, the walk over descendants, and what
 * the two tree models return as children.
 */
using System.Linq;
using Aga.Controls.Tree;
using Xunit;

namespace COIClient.Tests
{
	public class DatabaseTests
	{
		[Fact]
		public void ActivationPullsInDependenciesAndDropsDerived()
		{
			var alpha = new Addon("1", "Alice", "1.0", "Alpha", null);
			var beta = new Addon("2", "Bob", "2.1", "Beta", null);
			var gamma = new Addon("4", "Alice", "0.3", "Gamma", null);
			var delta = new Addon("5", "Bob", "1", "Delta", null);
			// Gamma builds on Alpha and Beta, and Delta builds on Gamma, so Alpha is a root and
			// Delta the top of the chain.
			gamma.AddDependencies(new MergeKey { alpha, beta });
			delta.AddDependencies(new MergeKey { gamma });

			gamma.IsActive = true;
			Assert.True(alpha.IsActive && beta.IsActive && gamma.IsLeaf && alpha.IsRoot);
			Assert.False(delta.IsActive || gamma.IsRoot || alpha.IsLeaf);

			delta.IsActive = true;
			Assert.False(gamma.IsLeaf);
			// Turning off a dependency also turns off every active add-on built on it, here Gamma
			// and then Delta, but it leaves Beta, a sibling dependency, on.
			alpha.IsActive = false;
			Assert.False(gamma.IsActive || delta.IsActive || alpha.IsRoot);
			Assert.True(beta.IsActive);

			// This makes a cycle, Alpha on Gamma on Alpha; the activation and deactivation below
			// must still end, and each one reaches the other add-on.
			alpha.AddDependencies(new MergeKey { gamma });
			alpha.IsActive = true;
			Assert.True(gamma.IsActive);
			gamma.IsActive = false;
			Assert.False(alpha.IsActive);
		}

		[Fact]
		public void MergesOfTheSameAddonsShareOneEntry()
		{
			var database = Program.Load(Repo.Shared.Value);
			var merge = new Revision(5, "h5", null, new[] { database[2], database[1] });
			database.AddRevision(merge);

			// The new merge has the same two add-on parents as revision 3, so both revisions are
			// listed under one key. The swapped key finds nothing, because MergeKey compares its
			// add-ons in order.
			Assert.Equal(new[] { database[3], merge }, database[new MergeKey { database[1].Addon, database[2].Addon }]);
			Assert.Null(database[new MergeKey { database[2].Addon, database[1].Addon }]);
		}

		[Fact]
		public void QueriesByAuthorNameAndVersion()
		{
			var database = Program.Load(Repo.Shared.Value);

			Assert.Equal(new[] { "Alice", "Bob" }, database.Authors.OrderBy(author => author));
			Assert.Equal(new[] { "Alpha", "Gamma" }, database.AuthorAddons("Alice").OrderBy(name => name));
			Assert.Equal(new[] { "2.1" }, database.AuthorAddonVersions("Bob", "Beta"));
			Assert.Null(database.AuthorAddons("Carol"));
			Assert.Null(database.AuthorAddonVersions("Bob", "Alpha"));
			// AddonKey items are name, author and version. Alpha exists only by Alice, so asking
			// for Bob's Alpha gives null and not a near match.
			Assert.Null(database[new AddonKey { "Alpha", "Bob", "1.0" }]);
		}

		[Fact]
		public void ChildsAndDerivedFollowEveryBranch()
		{
			var database = Program.Load(Repo.Shared.Value);

			// The revision itself is part of its childs, and the merge passes the walk on to
			// Gamma: revision 1 gives 1, 3 and 4.
			Assert.Equal(new[] { 1, 3, 4 }, database.RevisionChilds(database[1]).Select(revision => revision.Index).OrderBy(index => index));
			Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, database.AddonDerived(database[0]).Select(addon => addon.Name).OrderBy(name => name));
			Assert.Equal(new[] { "Beta", "Gamma" }, database.AddonDerived(database[2]).Select(addon => addon.Name).OrderBy(name => name));
		}

		[Fact]
		public void TreeModelsShowDependenciesAndDerived()
		{
			var database = Program.Load(Repo.Shared.Value);
			Addon alpha = database[1].Addon, beta = database[2].Addon, gamma = database[4].Addon;
			var dependencies = new DependenciesAddonTreeModel { { gamma.Revision, gamma } };
			var unknown = new UnknownNode(database[0].Hash);
			var derived = new DerivedAddonTreeModel { { alpha.Revision, alpha }, { beta.Revision, beta } };

			Assert.Equal(new[] { gamma }, dependencies.GetChildren(new TreePath()));
			Assert.Equal(new[] { alpha, beta }, dependencies.GetChildren(new TreePath(gamma)));
			Assert.Equal(new[] { alpha, beta }, derived.GetChildren(new TreePath()));
			derived.UnknownRoot = unknown;
			// Once UnknownRoot is set, it is the only top node, and the add-ons it was given
			// become its children.
			Assert.Equal(new[] { unknown }, derived.GetChildren(new TreePath()));
			Assert.Equal(new[] { alpha, beta }, derived.GetChildren(new TreePath(unknown)));
			// Under the unknown root, Alpha's children are the add-ons built on it, which is Gamma
			// through the merge.
			Assert.Equal(new[] { gamma }, derived.GetChildren(new TreePath(unknown, alpha)));
			Assert.False(derived.IsLeaf(new TreePath(unknown)));
		}
	}
}
