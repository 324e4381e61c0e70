using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GalraNo.Models
{
    /// <summary>
    /// San Diego unit hydrograph: the nested storm's excess of SDUHHyetoModel convolved with the
    /// NRCS unit hydrograph of the watershed, giving the flow Q(N) at the end of each block.
    /// </summary>
    public class SDUHModel : SDUHHyetoModel
    {
        public double Q_Peak { get; set; }
        public ObservableCollection<UnitHydroRow> UnitHydrographRows { get; set; }
        public ObservableCollection<UnitHydroTimeRow> UHTimeRows { get; set; }

        /// <summary>
        /// De is the computation interval in minutes, CNe the adjusted curve number, Lag the
        /// Corps lag time in hours and Area the watershed area in square miles.
        /// </summary>
        public ObservableCollection<Row> RunModel(int De, int CNe, double Lag, double Area, Dictionary<string, double> aaFactors)
        {
            ObservableCollection<Row> table = RunModel(De, CNe, aaFactors);

            UnitHydrograph unitHydrograph = new UnitHydrograph();
            UnitHydrographRows = unitHydrograph.GetTable(Area, Lag);

            // The same unit hydrograph read every De minutes. QueryTable takes the lag already
            // scaled by 0.862, which GetTable applies itself.
            UHTimeRows = new ObservableCollection<UnitHydroTimeRow>();
            int lastMin = UnitHydrographRows.Last().TimeMin;
            for (int t = 0; t <= lastMin; t += De)
            {
                double ordinate = unitHydrograph.QueryTable(t, Area, Lag * 0.862).Item1["InflowOrdinate"];
                UHTimeRows.Add(new UnitHydroTimeRow() { UHTimeMin = t, UHValue = ordinate });
            }

            // Q(N) of block n sums the excess of every block k up to n times the unit hydrograph
            // n - k + 1 intervals after that block began; past the table the ordinate is 0.
            Q_Peak = 0;
            for (int n = 0; n < table.Count; n++)
            {
                double qn = 0;
                for (int k = 0; k <= n; k++)
                {
                    int j = n - k + 1;
                    if (j < UHTimeRows.Count)
                    {
                        qn += table[k].IncremetnalExcess * UHTimeRows[j].UHValue;
                    }
                }
                table[n].QN = qn;
                Q_Peak = Math.Max(Q_Peak, qn);
            }

            return table;
        }
    }
}
