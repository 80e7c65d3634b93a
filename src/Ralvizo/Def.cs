namespace Ralvizo
{
    /// <summary>
    /// Id lookups shared by the unit views.
    /// </summary>
    public static class Def
    {
        /// <summary>
        /// Icon id of a unit master: its image name, which the unit icon files are named after.
        /// An unknown unit gives an empty id.
        /// </summary>
        public static string GetUnitIconIDFromUnitID(int unitMstId)
        {
            UnitMstRecord unitMstRecord = new UnitMstAccess().GetDataByUnitMstId(unitMstId);
            return unitMstRecord != null ? unitMstRecord.image : string.Empty;
        }
    }
}
