using System;
using System.Collections.ObjectModel;

namespace GalraNo.Models
{
    /// <summary>
    /// Rational method hydrograph (Section 6 of the San Diego County Hydrology Manual): a 6-hour
    /// storm cut into blocks of length tc, ordered 2/3 before and 1/3 after the peak block.
    /// </summary>
    public class RatHydroModel
    {
        /// <summary>
        /// Depth in inches over D minutes: P(D) = I(D) * D / 60 with I(D) = 7.44 * P6 * D^-0.645.
        /// </summary>
        private double CalculatePN(double D, double P6)
        {
            if (D <= 0)
            {
                return 0;
            }
            return 7.44 * P6 * Math.Pow(D, -0.645) * D / 60;
        }

        /// <summary>
        /// Adds the block of rank N ending at timeMin. Rank 1 is the peak block, whose flow is the
        /// study's peak flow rather than C * I * A.
        /// </summary>
        private void AddBlock(ObservableCollection<Row> rows, int N, int timeMin, int tc, double c, double basinA, double qpeak, double P6)
        {
            double rain = CalculatePN(N * tc, P6) - CalculatePN((N - 1) * tc, P6);
            double intensity = rain * 60 / tc;
            rows.Add(new Row()
            {
                N = N,
                TimeMin = timeMin,
                TimeHour = timeMin / 60.0,
                Rain = rain,
                IinHour = intensity,
                Qcfs = N == 1 ? qpeak : c * intensity * basinA
            });
        }

        /// <summary>
        /// tc is the block length in minutes and must be positive. The table starts and ends with a
        /// zero-flow row without a rank.
        /// </summary>
        public ObservableCollection<Row> RunModel(int tc, double c, double basinA, double qpeak)
        {
            ObservableCollection<Row> rowCollection = new ObservableCollection<Row>();

            double P6 = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, "D06H");

            // The same rank order as HyetographModel.RunModel on a 6-hour storm. Example: tc 15
            // gives Td 255 and M 16, ranks 24, 23, 21, 20, ..., 3, 2 before the peak.
            int Td = (240 + tc);
            int M = (int)Math.Ceiling(((double)Td - tc) / tc);
            int N;
            int step;

            if (M / 2.0 - Math.Floor(M / 2.0) > 0)
            {
                step = 2;
                N = Convert.ToInt32(Math.Floor(M / 2.0) * 3 + 2);
            }
            else
            {
                step = 1;
                N = Convert.ToInt32(Math.Ceiling(M / 2.0 * 3));
            }

            int Tc = Td - M * tc;

            rowCollection.Add(new Row() { TimeMin = 0, TimeHour = 0 });

            for (int i = 1; i <= M; i++)
            {
                AddBlock(rowCollection, N, Tc + (i - 1) * tc, tc, c, basinA, qpeak, P6);

                if (step == 2)
                {
                    step = 1;
                    N -= 2;
                }
                else
                {
                    step = 2;
                    N--;
                }
            }

            // The peak block, then the ranks 4, 7, 10, ... skipped before it.
            N = 1;
            AddBlock(rowCollection, N, Tc + M * tc, tc, c, basinA, qpeak, P6);

            int lastTime = Tc + M * tc;
            for (int i = M + 2; i <= M + Convert.ToInt32(Math.Ceiling((361 - Td) / (double)tc)); i++)
            {
                N += 3;
                lastTime = Tc + (i - 1) * tc;
                AddBlock(rowCollection, N, lastTime, tc, c, basinA, qpeak, P6);
            }

            rowCollection.Add(new Row() { TimeMin = lastTime + tc, TimeHour = (lastTime + tc) / 60.0 });

            return rowCollection;
        }
    }
}
