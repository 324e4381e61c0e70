/*
 * Holds one row of a unit hydrograph table: time, ratios and inflow.
 */
namespace GalraNo.Models
{
    public class UnitHydroRow
    {
        public int TimeMin { get; set; }
        public double TimeRatio { get; set; }
        public double DischargeRatio { get; set; }
        public double InflowOrdinate { get; set; }
    }
}
