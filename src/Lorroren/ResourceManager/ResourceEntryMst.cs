/*
 * Mirrors one row of the server's resource master, imported from downloaded SQL, with category and
 * location kept as plain ints that ResourceEntry casts to enums.
 */
using ValbeTec;
using SQLite4Unity3d;

namespace Lorroren.ResourceManager
{
	public class ResourceEntryMst
	{
		[PrimaryKey]
		public int Id { get; set; }

		[NotNull]
		public int Category { get; set; }

		[NotNull]
		public string FilePath { get; set; }

		[NotNull]
		public long Size { get; set; }

		[NotNull]
		public int Location { get; set; }

		[NotNull]
		public bool PreFetch { get; set; }

		[NotNull]
		public string Hash { get; set; }


		public ResourceEntryMst()
		{}


		public override string ToString()
		{
			return string.Format("ResourceEntryMst{{Id={0}, FilePath={1}, location={2}, hash={3}}}", Id, FilePath, (ResourceLocation) Location, Hash);
		}

		/// <summary>
		/// Two rows are equal when FilePath matches; Id, Category and Hash are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			ResourceManagerLogger.Log("[ResourceEntryMst] Equals()");

			var mst = obj as ResourceEntryMst;
			if (mst == null)
			{
				return false;
			}

			return FilePath == mst.FilePath;
		}

		public override int GetHashCode()
		{
			ResourceManagerLogger.Log("[ResourceEntryMst] GetHashCode()");

			// Starts at 37 × 397 = 14,689 and adds the FilePath hash, or stays 14,689 for a null
			// path.
			var result = 37;
			unchecked
			{
				result *= 397;
				if (FilePath != null)
				{
					result += FilePath.GetHashCode();
				}
			}
			return result;
		}


		public static void CreateTable(SQLiteConnection connection)
		{
			connection.CreateTable<ResourceEntryMst>();
			connection.CreateIndex("ResourceEntryMst", new[]
			                                           {
				                                           "Category",
				                                           "FilePath",
			                                           }
			);
		}

		/// <summary>
		/// Unlike ResourceEntry's DropTable, this one runs in every build; the import drops and
		/// recreates the table before the first SQL file.
		/// </summary>
		public static void DropTable(SQLiteConnection connection)
		{
			connection.DropTable<ResourceEntryMst>();
		}
	}
}
