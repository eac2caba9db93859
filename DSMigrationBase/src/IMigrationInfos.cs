/*
 * Declares read-only connection settings for a migration's source and destination databases; both
 * sides expose the same seven properties, with each password held as a SecureString rather than a
 * string.
 */
using System.Windows.Forms;
using System.Security;

namespace DSMigrationBase
{
	#region Interface à utiliser avec PropertyGrid
	/// <summary>
	/// Interface à utiliser avec le PropertyGrid.
	/// </summary>
	public interface IMigrationInfos
	{
		bool SourceSQLCE { get; }
		string SourceSdf { get; }
		string SourceServeur { get; }
		string SourceBase { get; }
		string SourceLogin { get; }
		bool SourceSSPI { get; }
		System.Security.SecureString SourceMotPasse { get; }

		/// <summary>
		/// Destination settings mirror the Source block above one for one, so a new setting added
		/// to one side needs its counterpart here.
		/// </summary>
		bool DestinationSQLCE { get; }
		string DestinationSdf { get; }
		string DestinationServeur { get; }
		string DestinationBase { get; }
		string DestinationLogin { get; }
		bool DestinationSSPI { get; }
		System.Security.SecureString DestinationMotPasse { get; }
	}
	#endregion
}
