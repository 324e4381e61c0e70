/*
 * Builds a rainfall hyetograph and its runoff. RunModel reads ten tabulated depths, from 5 minutes
 * to 24 hours, from the shared Views.TabViewMain.intensityValues object and fits a power-law
 * exponent between each pair of neighbouring durations. For each block rank N it takes the depth
 * for N*dur_step minutes from CalculatePN, scales it by the depth-area factor from
 * DepthAreaAdjust, and subtracts the same value for N-1 steps. Ranks not of the form 3k+1 descend
 * toward a centre row of rank 1, and ranks 3k+1 ascend after it. Running rainfall totals feed the
 * curve-number runoff formula to give cumulative and incremental excess per row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GalraNo.Models
{
    public class SDUHHyetoModel
    {
        /// <summary>
        /// One time block of the table; CummulativeRain holds the summed rainfall ordinates and
        /// CummulativeExcess the runoff computed from that sum.
        /// </summary>
        public class Row
        {
            public int? N { get; set; }
            public int? TimeMin { get; set; }
            public int? Duration { get; set; }
            public double PrecipitationD { get; set; }
            public double DepthAreaAdjust { get; set; }
            public double AdjustedP { get; set; }
            public double OrdinateR { get; set; }
            public double CummulativeRain { get; set; }
            public double CummulativeExcess { get; set; }
            public double IncremetnalExcess { get; set; }
            public double QN { get; set; }
        }
        private List<double> times = new List<double>() {
    5, 10, 15, 30, 60, 120, 180, 360, 720, 1440 };
        /// <summary>
        /// Maps durations in minutes to the property names RunModel looks up on the intensity
        /// values object.
        /// </summary>
        private Dictionary<double, string> dict = new Dictionary<double, string>() {
            { 5, "D05M" }, { 10, "D10M" }, { 15, "D15M" },
            { 30, "D30M" }, { 60, "D60M" }, { 120, "D02H" },
            { 180, "D03H" }, { 360, "D06H" }, { 720, "D12H" },
            { 1440, "D24H" }};
        /// <summary>
        /// Interpolates depth for T_N minutes with a power law anchored at the tabulated depth at
        /// the start of T_N's bracket: P = p_k*(T_N/k)^m_k. Each exponent is fitted so the curve
        /// reaches the next tabulated depth, so neighbouring segments meet at the bracket limits.
        /// Example: T_N=20 gives p15*(20/15)^p15m, and T_N=30 gives p15*2^p15m, which equals p30.
        /// Above 720 the 720–1440 segment keeps extrapolating, so p1440 enters only through p720m.
        /// </summary>
        private double CalculatePN(double T_N, double p5m, double p10m, double p15m, double p30m, double p60m,
            double p120m, double p180m, double p360m, double p720m, double p5, double p10, double p15, double p30,
            double p60, double p120, double p180, double p360, double p720)
        {
            double P_N;
            // Durations up to 10 minutes, including any under 5, use the 5-minute anchor.
            if (T_N <= 10)
            {
                P_N = p5 * Math.Pow(T_N, p5m) / Math.Pow(5, p5m);
            }
            else if (T_N <= 15)
            {
                P_N = p10 * Math.Pow(T_N, p10m) / Math.Pow(10, p10m);
            }
            else if (T_N <= 30)
            {
                P_N = p15 * Math.Pow(T_N, p15m) / Math.Pow(15, p15m);
            }
            else if (T_N <= 60)
            {
                P_N = p30 * Math.Pow(T_N, p30m) / Math.Pow(30, p30m);
            }
            else if (T_N <= 120)
            {
                P_N = p60 * Math.Pow(T_N, p60m) / Math.Pow(60, p60m);
            }
            else if (T_N <= 180)
            {
                P_N = p120 * Math.Pow(T_N, p120m) / Math.Pow(120, p120m);
            }
            else if (T_N <= 360)
            {
                P_N = p180 * Math.Pow(T_N, p180m) / Math.Pow(180, p180m);
            }
            else if (T_N <= 720)
            {
                P_N = p360 * Math.Pow(T_N, p360m) / Math.Pow(360, p360m);
            }
            else
            {
                P_N = p720 * Math.Pow(T_N, p720m) / Math.Pow(720, p720m);
            }
            return P_N;
        }

        /// <summary>
        /// Linear interpolation of the depth-area factor between values at 30, 60, 180, 360 and
        /// 1440 minutes, using the per-minute slopes RunModel computes; under 30 minutes the
        /// 30-minute value holds and past 1440 the last slope continues. Example: adj_30=0.90 and
        /// adj_60=0.94 give slope 0.04/30, so T_N=45 yields 0.92.
        /// </summary>
        private double DepthAreaAdjust(int T_N, double adj_30, double adj_60, double adj_180, double adj_360,
            double adj_m60, double adj_m180, double adj_m360, double adj_m1440)
        {
            double DAF;
            if (T_N <= 30)
            {
                DAF = adj_30;
            }
            else if (T_N <= 60)
            {
                DAF = adj_30 + (T_N - 30) * adj_m60;
            }
            else if (T_N <= 180)
            {
                DAF = adj_60 + (T_N - 60) * adj_m180;
            }
            else if (T_N <= 360)
            {
                DAF = adj_180 + (T_N - 180) * adj_m360;
            }
            else
            {
                DAF = adj_360 + (T_N - 360) * adj_m1440;
            }
            return DAF;
        }

        /// <summary>
        /// dur_step must be positive, since zero makes the ceiling infinite and Convert.ToInt32
        /// throw. adjustedAreaDict must contain _30min, _1hr, _3hr, _6hr and _24hr, or the indexer
        /// throws.
        /// </summary>
        public ObservableCollection<Row> RunModel(int dur_step, double CN, Dictionary<string, double> adjustedAreaDict)
        {
            ObservableCollection<Row> table = new ObservableCollection<Row>();

            //Create Single Interval Rainfall Column
                   double p5 = IntensityValues.GetPropertyValue(
        Views.TabViewMain.intensityValues, dict[5]);
            double p10 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[10]);
            double p15 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[15]);
            double p30 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[30]);
            double p60 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[60]);
            double p120 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[120]);
            double p180 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[180]);
            double p360 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[360]);
            double p720 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[720]);
            double p1440 = IntensityValues.GetPropertyValue(
                Views.TabViewMain.intensityValues, dict[1440]);

            // Each exponent m satisfies p_k*(next/k)^m = p_next, with the log base being the
            // duration ratio (0.5 for doubling, 2/3 for 10→15 and 120→180). Example: p5=10 and
            // p10=14 give m = ln(10/14)/ln(0.5) ≈ 0.485.
            double p5m = Math.Log(p5 / p10) / Math.Log(0.5);
            double p10m = Math.Log(p10 / p15) / Math.Log(0.6666666666666666);
            double p15m = Math.Log(p15 / p30) / Math.Log(0.5);
            double p30m = Math.Log(p30 / p60) / Math.Log(0.5);
            double p60m = Math.Log(p60 / p120) / Math.Log(0.5);
            double p120m = Math.Log(p120 / p180) / Math.Log(0.6666666666666666);
            double p180m = Math.Log(p180 / p360) / Math.Log(0.5);
            double p360m = Math.Log(p360 / p720) / Math.Log(0.5);
            double p720m = Math.Log(p720 / p1440) / Math.Log(0.5);

            // duration based on dur_step (perfect for time-steps of 15, 30 or 60 mins)
            int dur = 960 + dur_step;

            // number of observations to consider
            int num = Convert.ToInt32(Math.Ceiling((double)(dur - dur_step) / dur_step));
            // even_odd chooses whether the next rank drop is 2 or 1, and the start value makes the
            // descending ranks skip every 3k+1. Example: num=16 gives N=24 and ranks
            // 24,23,21,20,…,3,2, while num=5 gives N=8 and ranks 8,6,5,3,2.
            int even_odd;
            int N;
            if (((double)num / 2) - Math.Floor((double)num / 2) > 0)
            {
                //num is odd. 
                even_odd = 2;
                N = Convert.ToInt32(Math.Floor((double)num / 2) * 3) + 2;
            }
            else
            {
                // num is even.
                even_odd = 1;
                N = Convert.ToInt32(Math.Ceiling((double)num / 2 * 3));
            }

            // When dur_step divides 960, num*dur_step is 960 and firstTime equals dur_step; for
            // dur_step=60 the rows start at minute 60 and the centre row falls at 1020.
            int firstTime = dur - num * dur_step;

            // previousR holds cumulative runoff and cummulative_prev its value before the latest
            // update; both stay 0 until rainfall passes the threshold.
            double previousR = 0;
            double cummulative_excess = 0;
            double cummulative_prev = 0;
            double h_30min, h_1hr, h_3hr, h_6hr, h_24hr;
            h_30min = adjustedAreaDict["_30min"];
            h_1hr = adjustedAreaDict["_1hr"];
            h_3hr = adjustedAreaDict["_3hr"];
            h_6hr = adjustedAreaDict["_6hr"];
            h_24hr = adjustedAreaDict["_24hr"];

            // Per-minute slopes of the depth-area factor, each divided by its interval length in
            // minutes.
            double m_60min = (h_1hr - h_30min) / 30;
            double m_180min = (h_3hr - h_1hr) / 120;
            double m_360min = (h_6hr - h_3hr) / 180;
            double m_1440min = (h_24hr - h_6hr) / 1080;


            // Rows before the centre: each ordinate is the marginal adjusted depth gained by
            // lengthening the duration from N-1 to N steps.
            for (int i = 1; i <= num; i++)
            {
                int dur_from_N = dur_step * N;
                int t_n = firstTime + (i - 1) * dur_step;
                double P_N = CalculatePN(dur_from_N, p5m, p10m, p15m, p30m, p60m, p120m,
                    p180m, p360m, p720m, p5, p10, p15, p30, p60, p120, p180, p360, p720);
                double DAF_N = DepthAreaAdjust(dur_from_N, h_30min, h_1hr, h_3hr, h_6hr,
                        m_60min, m_180min, m_360min, m_1440min);
                double P_N_adjusted = P_N * DAF_N;
                int dur_N1 = dur_step * (N - 1);
                double P_N1 = CalculatePN(dur_N1, p5m, p10m, p15m, p30m, p60m, p120m, p180m,
                    p360m, p720m, p5, p10, p15, p30, p60, p120, p180, p360, p720);
                double DAF_N1 = DepthAreaAdjust(dur_N1, h_30min, h_1hr, h_3hr, h_6hr,
                    m_60min, m_180min, m_360min, m_1440min);
                double P_N1_adjusted = P_N1 * DAF_N1;
                double ordinater;
                // Negative increments, which a falling depth-area factor can produce, are clamped
                // to zero, so cumulative rainfall never decreases.
                if ((P_N_adjusted - P_N1_adjusted) > 0)
                {
                    ordinater = (P_N_adjusted - P_N1_adjusted);
                }
                else
                {
                    ordinater = 0;
                }
                cummulative_excess += ordinater;
                double res;
                // Curve-number runoff with S = 1000/CN - 10: nothing runs off until rainfall
                // exceeds 0.2S, then Q = (P-0.2S)^2/(P+0.8S). Example: CN=80 gives S=2.5 and
                // threshold 0.5, and P=1.5 gives Q = 1/3.5 ≈ 0.286.
                if (cummulative_excess > 0.2 * (1000 / CN - 10))
                {
                    cummulative_prev = previousR;
                    previousR = Math.Pow(cummulative_excess - 0.2 * (1000 / CN - 10), 2) /
                        (cummulative_excess + 0.8 * (1000 / CN - 10));
                }
                else
                {
                    previousR = 0;
                }
                // Incremental excess is the rise in cumulative runoff since the previous update,
                // and stays 0 below the threshold.
                res = previousR - cummulative_prev;
                Row row = new Row
                {
                    N = N,
                    TimeMin = t_n,
                    Duration = dur_from_N,
                    PrecipitationD = P_N,
                    DepthAreaAdjust = DAF_N,
                    AdjustedP = P_N_adjusted,
                    OrdinateR = ordinater,
                    CummulativeRain = cummulative_excess,
                    CummulativeExcess = previousR,
                    IncremetnalExcess = res
                };
                table.Add(row);
                if (even_odd == 2)
                {
                    even_odd = 1;
                    N = N - 2;
                }
                else
                {
                    even_odd = 2;
                    N = N - 1;
                }
            }
            //Center of timeseries

            N = 1;
            // The rank-1 block has no shorter duration to subtract, so its ordinate is the full
            // one-step adjusted depth.
            int dur_from_N2 = dur_step * N;
            int t_n2 = firstTime + num * dur_step;
            double P_N2 = CalculatePN(dur_from_N2, p5m, p10m, p15m, p30m, p60m, p120m, p180m,
                p360m, p720m, p5, p10, p15, p30, p60, p120, p180, p360, p720);
            double DAF_N2 = DepthAreaAdjust(dur_from_N2, h_30min, h_1hr, h_3hr, h_6hr,
                    m_60min, m_180min, m_360min, m_1440min);
            double P_N_adjusted2 = P_N2 * DAF_N2;
            double ordinater2;
            ordinater2 = P_N_adjusted2;
            cummulative_excess += ordinater2;
            double res2;
            if (cummulative_excess > 0.2 * (1000 / CN - 10))
            {
                cummulative_prev = previousR;
                previousR = Math.Pow(cummulative_excess - 0.2 * (1000 / CN - 10), 2) /
                    (cummulative_excess + 0.8 * (1000 / CN - 10));
            }
            else
            {
                previousR = 0;
            }
            res2 = previousR - cummulative_prev;
            Row row2 = new Row
            {
                N = N,
                TimeMin = t_n2,
                Duration = dur_from_N2,
                PrecipitationD = P_N2,
                DepthAreaAdjust = DAF_N2,
                AdjustedP = P_N_adjusted2,
                OrdinateR = ordinater2,
                CummulativeRain = cummulative_excess,
                CummulativeExcess = previousR,
                IncremetnalExcess = res2
            };
            table.Add(row2);

            // num_odd counts the rows from the centre through minute 1440 including the centre, so
            // the loop adds num_odd-1 rows. Example: dur_step=60 gives dur=1020 and
            // num_odd=ceil(421/60)=8, so ranks 4,7,…,22 land at minutes 1080 to 1440, for 24 rows
            // in all.
            int num_odd = Convert.ToInt32(Math.Ceiling((double)(1441 - dur) / dur_step));
            for (int i = num + 2; i <= num + num_odd; i++)
            {
                N = N + 3;
                int dur_from_N = dur_step * N;
                int t_n = firstTime + (i - 1) * dur_step;
                double P_N = CalculatePN(dur_from_N, p5m, p10m, p15m, p30m, p60m,
                    p120m, p180m, p360m, p720m, p5, p10, p15, p30, p60, p120, p180, p360, p720);
                double DAF_N = DepthAreaAdjust(dur_from_N, h_30min, h_1hr, h_3hr, h_6hr,
                m_60min, m_180min, m_360min, m_1440min);
                double P_N_adjusted = P_N * DAF_N;
                int dur_N1 = dur_step * (N - 1);
                double P_N1 = CalculatePN(dur_N1, p5m, p10m, p15m, p30m, p60m, p120m,
                        p180m, p360m, p720m, p5, p10, p15, p30, p60, p120, p180, p360, p720);
                double DAF_N1 = DepthAreaAdjust(dur_N1, h_30min, h_1hr, h_3hr, h_6hr,
                    m_60min, m_180min, m_360min, m_1440min);
                double P_N1_adjusted = P_N1 * DAF_N1;
                double ordinater;
                if ((P_N_adjusted - P_N1_adjusted) > 0)
                {
                    ordinater = (P_N_adjusted - P_N1_adjusted);
                }
                else
                {
                    ordinater = 0;
                }
                cummulative_excess += ordinater;
                double res;
                if (cummulative_excess > 0.2 * (1000 / CN - 10))
                {
                    cummulative_prev = previousR;
                    previousR = Math.Pow(cummulative_excess - 0.2 * (1000 / CN - 10), 2) /
                        (cummulative_excess + 0.8 * (1000 / CN - 10));
                }
                else
                {
                    previousR = 0;
                }
                res = previousR - cummulative_prev;
                Row row = new Row
                {
                    N = N,
                    TimeMin = t_n,
                    Duration = dur_from_N,
                    PrecipitationD = P_N,
                    DepthAreaAdjust = DAF_N,
                    AdjustedP = P_N_adjusted,
                    OrdinateR = ordinater,
                    CummulativeRain = cummulative_excess,
                    CummulativeExcess = previousR,
                    IncremetnalExcess = res
                };
                table.Add(row);
            }

            return table;
        }
    }
}
