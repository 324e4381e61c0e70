namespace GalraNo.Models
{
    /// <summary>
    /// The unit hydrograph's ordinate at one computation-interval time, in minutes.
    /// </summary>
    public class UnitHydroTimeRow
    {
        public int UHTimeMin { get; set; }
        public double UHValue { get; set; }
    }
}
