using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// Master tables read from the local database for the test matchmaking pages.
    /// </summary>
    public class MasterDataLoader
    {
        private static readonly MasterDataLoader instance = new MasterDataLoader();
        public static MasterDataLoader Instance { get { return instance; } }

        /// <summary>Every unit master row, read anew on each access.</summary>
        public List<UnitMstRecord> UnitMstList
        {
            get { return new UnitMstAccess().GetAllList(); }
        }
    }
}
