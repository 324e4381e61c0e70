/*
 * Builds a design-storm table of rainfall blocks from the ten depth-duration values in
 * Views.TabViewMain.intensityValues and a set of depth-area factors. RunModel fits a power-law
 * exponent to each pair of neighbouring durations. For each block it computes the adjusted depth
 * over N steps minus the adjusted depth over N-1 steps, using CalculatePN for depth and
 * DepthAreaAdjust for the area factor. The blocks are laid out in time around a peak block of rank
 * N = 1, with two ranks placed before the peak for every one after it and the largest ranks
 * furthest out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GalraNo.Models
{
    public class HyetographModel
    {
        List<double> times = new List<double>() { 5, 10, 15, 30, 60, 120, 180, 360, 720, 1440 };
        /// <summary>
        /// Maps each tabulated duration in minutes to the property name read through
        /// IntensityValues.GetPropertyValue; RunModel looks up all ten keys, so removing one raises
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<double, string> dict = new Dictionary<double, string>()
             { { 5,  "D05M" }, { 10,  "D10M" },  { 15 ,  "D15M" }, { 30,  "D30M" },
               { 60, "D60M" }, { 120, "D02H" }, { 180, "D03H" }, { 360, "D06H" },
               { 720 , "D12H" }, {1440, "D24H" } };
        /// <summary>
        /// Returns the depth for duration T_N by a power law anchored at the tabulated duration
        /// that opens its segment. For example, T_N = 8 with p5 = 0.5 and p5m = 0.485 gives 0.5 ·
        /// (8/5)^0.485 ≈ 0.628. Each exponent is fitted to the next tabulated value, so a duration
        /// at the top of a segment (10, 15, 30, ...) reproduces that value. Durations under 5 and
        /// above 720, including past 1440, are extrapolated with the end exponents.
        /// </summary>
        private double CalculatePN(double T_N, double p5m, double p10m, double p15m, double p30m, double p60m, double p120m,
            double p180m, double p360m, double p720m, double p5, double p10, double p15, double p30, double p60, double p120,
            double p180, double p360, double p720) 
        {
            
            double calculatedP = 0;

            if (T_N <= 10)
            {
                calculatedP = p5 * Math.Pow(T_N, p5m) / Math.Pow(5 , p5m);
            }

            else if (T_N <= 15)
            {
                calculatedP = p10 * Math.Pow(T_N, p10m) / Math.Pow(10, p10m);
            }

            else if (T_N <= 30)
            {
                calculatedP = p15 * Math.Pow(T_N, p15m) / Math.Pow(15, p15m);
            }

            else if (T_N <= 60)
            {
                calculatedP = p30 * Math.Pow(T_N, p30m) / Math.Pow(30, p30m);
            }

            else if (T_N <= 120)
            {
                calculatedP = p60 * Math.Pow(T_N, p60m)/ Math.Pow(60, p60m);
            }

            else if (T_N <= 180)
            {
                calculatedP = p120 * Math.Pow(T_N, p120m) / Math.Pow(120,p120m);
            }

            else if (T_N <= 360)
            {
                calculatedP = p180 * Math.Pow(T_N, p180m) / Math.Pow(180,p180m);
            }

            else if (T_N <= 720)
            {
                calculatedP = p360 * Math.Pow(T_N, p360m) / Math.Pow(360,p360m);
            }

            else
            {
                calculatedP = p720 * Math.Pow(T_N, p720m) / Math.Pow(720,p720m);
            }

            return calculatedP;
        }

        /// <summary>
        /// Interpolates the area factor linearly between anchors at 30, 60, 180, 360 and 1440
        /// minutes, holding adj_30 flat up to 30 and continuing the last slope past 1440. For
        /// example, adj_30 = 0.90 and adj_60 = 0.92 give a slope of about 0.000667, so T_N = 45
        /// yields 0.90 + 15 · 0.000667 = 0.91.
        /// </summary>
        private double DepthAreaAdjust(int T_N, double adj_30, double adj_60, double adj_180, double adj_360, double adj_m60, 
            double adj_m180, double adj_m360, double adj_m1440)
        {
            

            double calculatedAdj =0;

            if(T_N <= 30)
            {
                calculatedAdj = adj_30;
            }

            else if (T_N <= 60)
            {
                calculatedAdj =adj_30 + (T_N - 30) * adj_m60;
            }

            else if (T_N <= 180)
            {
                calculatedAdj = adj_60 + (T_N - 60) * adj_m180;
            }

            else if (T_N <= 360)
            {
                calculatedAdj = adj_180 + (T_N - 180) * adj_m360;
            }

            else
            {
                calculatedAdj = adj_360 + (T_N - 360) * adj_m1440;
            }

            return calculatedAdj;

        }

        /// <summary>
        /// dur_step is the block length in minutes and is expected to be positive. adjustedAreaDict
        /// must hold the keys _30min, _1hr, _3hr, _6hr and _24hr. Rows come back in time order: M
        /// rising blocks, the peak, then the falling blocks up to minute 1440.
        /// </summary>
        public ObservableCollection<Row> RunModel(int dur_step , Dictionary<string, double> adjustedAreaDict)
        {
            ObservableCollection<Row> rowCollection = new ObservableCollection<Row>();

            int N;
            int step;

            // The depths are read from the shared intensityValues on every call, so the table uses
            // whatever values are current when RunModel runs.
            double D05M = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[5]);
            double D10M = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[10]);
            double D15M = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[15]);
            double D30M = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[30]);
            double D60M = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[60]);
            double D02H = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[120]);
            double D03H = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[180]);
            double D06H = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[360]);
            double D12H = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[720]);
            double D24H = IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, dict[1440]);


            // Each exponent p satisfies D_b = D_a · (t_b/t_a)^p, so p = ln(D_a/D_b)/ln(t_a/t_b);
            // the divisor 0.5 or 2/3 is that time ratio. A zero or negative depth makes the result
            // infinite or NaN for that segment.
            double p5m = Math.Log(D05M / D10M) / Math.Log(0.5);
            double p10m = Math.Log(D10M / D15M) / Math.Log(2.0 / 3.0);
            double p15m = Math.Log(D15M / D30M) / Math.Log(0.5);
            double p30m = Math.Log(D30M / D60M) / Math.Log(0.5);
            double p60m = Math.Log(D60M / D02H) / Math.Log(0.5);
            double p120m = Math.Log(D02H / D03H) / Math.Log(2.0 / 3.0);
            double p180m = Math.Log(D03H / D06H) / Math.Log(0.5);
            double p360m = Math.Log(D06H / D12H) / Math.Log(0.5);
            double p720m = Math.Log(D12H / D24H) / Math.Log(0.5);

            // The peak sits at minute Td, and M = ceil(960 / dur_step) blocks precede it; for
            // dur_step = 60 this gives Td = 1020 and M = 16.
            int Td = (960 + dur_step);
            int M = (int)Math.Ceiling(((double)Td - dur_step) / dur_step);

            // Picks the starting rank so the rising blocks end at N = 2 and skip every rank of the
            // form 3k+1. Even M = 16 starts at N = 24 and first drops by 1; odd M = 15 starts at N
            // = 23 and first drops by 2.
            if (M/2.0- Math.Floor(M/2.0)>0)
            {
                step = 2;
                N = Convert.ToInt32(Math.Floor(M / 2.0) * 3 + 2);
            }

            else
            {
                step = 1;
                N = Convert.ToInt32(Math.Ceiling(M / 2.0 * 3));
            }

            // Tc is the time of the first block. It equals dur_step when dur_step divides 960;
            // otherwise it is the remainder that keeps the peak at Td, e.g. 967 − 966 = 1 for
            // dur_step = 7.
            int Tc = Td - M * dur_step;

            double cumulativeRain = 0;


            // Indexing throws KeyNotFoundException if any of these keys is missing.
            double areaADJ30 = adjustedAreaDict["_30min"];
            double areaADJ60 = adjustedAreaDict["_1hr"];
            double areaADJ180 = adjustedAreaDict["_3hr"];
            double areaADJ360 = adjustedAreaDict["_6hr"];
            double areaADJ1440 = adjustedAreaDict["_24hr"];

            // Per-minute slopes of the area factor between neighbouring anchors, consumed by
            // DepthAreaAdjust.
            double adj_m60 = (areaADJ60 - areaADJ30) / (60.0 - 30);
            double adj_m180 = (areaADJ180 - areaADJ60) / (180.0 - 60);
            double adj_m360 = (areaADJ360 - areaADJ180) / (360.0 - 180);
            double adj_m1440 = (areaADJ1440 - areaADJ360) / (1440.0 - 360);
            

            //for loop goes through each time iteration
            for (int i = 1; i <= M; i++)
            {
                // With dur_step = 60 and N = 24, the block is the 1440-minute adjusted depth minus
                // the 1380-minute one.
                int duration = dur_step * N;
                
                int timeMin = Tc + (i - 1) * dur_step;

                double precipitataionD = CalculatePN(duration, p5m, p10m, p15m, p30m, p60m, p120m, p180m, p360m, p720m,
                D05M, D10M, D15M, D30M, D60M, D02H, D03H, D06H, D12H);

                double depthAreaAdj =  DepthAreaAdjust(duration, areaADJ30, areaADJ60, areaADJ180, areaADJ360,
                    adj_m60, adj_m180, adj_m360, adj_m1440);

                double adjP = precipitataionD * depthAreaAdj;

                int Del_t = dur_step * (N - 1);

                //replaces t with t-delt to calculate the previous precipitation in order to calculate net rainfall/ordinate Rn
                double precipitataionD_2 = CalculatePN(Del_t, p5m, p10m, p15m, p30m, p60m, p120m, p180m, p360m, p720m,
                D05M, D10M, D15M, D30M, D60M, D02H, D03H, D06H, D12H);

                double depthAreaAdj_2 = DepthAreaAdjust(Del_t, areaADJ30, areaADJ60, areaADJ180, areaADJ360,
                    adj_m60, adj_m180, adj_m360, adj_m1440);

                // P Adjusted t-Delt
                double adjP_2 = precipitataionD_2 * depthAreaAdj_2;

                // Precipitation Depth
                double P_Difference = adjP - adjP_2;

                //if statement in order to create 0 for any negative values
                double P_Add = 0;

                // The area factor can fall as duration grows, so the adjusted depth need not rise
                // with N; a negative difference becomes a zero block that adds nothing to the
                // total.
                if (P_Difference > 0)
                {
                    P_Add = (P_Difference);
                }
                else
                {
                    P_Add = 0;
                }

                cumulativeRain += P_Add;

                // Add rows to table view
                Row x = new Row()
                {
                    N = N,
                    TimeMin = timeMin,
                    Duration = duration,
                    PrecipitationD = precipitataionD,
                    DepthAreaAdjust = depthAreaAdj,
                    AdjustedP = adjP,
                    OrdinateR = P_Add,
                    CummulativeRain = cumulativeRain
                };
                rowCollection.Add(x);

                // Alternating drops of 2 and 1 give 24, 23, 21, 20, ..., 3, 2 and leave N = 0
                // after the last pass; the skipped 3k+1 ranks go after the peak.
                if(step==2)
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
            //Add the row for N = 1
            N = 1;
            // The peak has rank 1 and no N-1 term, so its block is the full one-step adjusted
            // depth, placed at Tc + M · dur_step = Td.
            int duration0 = dur_step * N;
            int timeMin0 = Tc + M * dur_step;
            double precipitataionD0 = CalculatePN(duration0, p5m, p10m, p15m, p30m, p60m, p120m, p180m, p360m, p720m,
                D05M, D10M, D15M, D30M, D60M, D02H, D03H, D06H, D12H);

            double depthAreaAdj0 = DepthAreaAdjust(duration0, areaADJ30, areaADJ60, areaADJ180, areaADJ360,
                adj_m60, adj_m180, adj_m360, adj_m1440);

            double adjP0 = precipitataionD0 * depthAreaAdj0;

            double P_Add0 = adjP0;

            cumulativeRain += P_Add0;

            // Add rows to table view
            Row y = new Row()
            {
                N = N,
                TimeMin = timeMin0,
                Duration = duration0,
                PrecipitationD = precipitataionD0,
                DepthAreaAdjust = depthAreaAdj0,
                AdjustedP = adjP0,
                OrdinateR = P_Add0,
                CummulativeRain = cumulativeRain
            };
            rowCollection.Add(y);

            //Add rest of the first part

            for (int i = M + 2; i <= M + Convert.ToInt32(Math.Ceiling((1441 - Td) / (double)dur_step)); i++)
            {
                // Ranks after the peak run 4, 7, 10, ..., and the loop bound stops at the last
                // block at or before minute 1440. For dur_step = 60, i runs 18 to 24 with times
                // 1080 to 1440 and ranks 4 to 22, so each rank 1 to 24 appears once in the table.
                N += 3;
                int duration2 = dur_step * N;
                
                int timeMin2 = Tc + (i - 1) * dur_step;

                double precipitataionD2 = CalculatePN(duration2, p5m, p10m, p15m, p30m, p60m, p120m, p180m, p360m, p720m,
                    D05M, D10M, D15M, D30M, D60M, D02H, D03H, D06H, D12H);

                double depthAreaAdj2 = DepthAreaAdjust(duration2, areaADJ30, areaADJ60, areaADJ180, areaADJ360,
                adj_m60, adj_m180, adj_m360, adj_m1440);

                double adjP2 = precipitataionD2 * depthAreaAdj2;

                int Del_t2 = dur_step * (N - 1);

                //replaces t with t-delt to calculate the previous precipitation in order to calculate net rainfall/ordinate Rn
                double precipitataionD_3 = CalculatePN(Del_t2, p5m, p10m, p15m, p30m, p60m, p120m, p180m, p360m, p720m,
                D05M, D10M, D15M, D30M, D60M, D02H, D03H, D06H, D12H);

                double depthAreaAdj_3 = DepthAreaAdjust(Del_t2, areaADJ30, areaADJ60, areaADJ180, areaADJ360,
                adj_m60, adj_m180, adj_m360, adj_m1440);

                // P Adjusted t-Delt
                double adjP_3 = precipitataionD_3 * depthAreaAdj_3;

                // Precipitation Depth
                double P_Difference2 = adjP2 - adjP_3;

                //if statement in order to create 0 for any negative values
                double P_Add2 = 0;

                if (P_Difference2 > 0)
                {
                    P_Add2 = (P_Difference2);
                }
                else
                {
                    P_Add2 = 0;
                }

                cumulativeRain += P_Add2;

                // Add rows to table view
                Row z = new Row()
                {
                    N = N,
                    TimeMin = timeMin2,
                    Duration = duration2,
                    PrecipitationD = precipitataionD2,
                    DepthAreaAdjust = depthAreaAdj2,
                    AdjustedP = adjP2,
                    OrdinateR = P_Add2,
                    CummulativeRain = cumulativeRain
                };
                rowCollection.Add(z);

            }
            return rowCollection;

        }

        /// <summary>
        /// Nested HyetographModel.Row, distinct from GalraNo.Models.Row. OrdinateR is the
        /// block depth and CummulativeRain the running total.
        /// </summary>
        public class Row
        {
            /// <summary>
            /// RunModel sets N, TimeMin and Duration on every row it builds, despite their nullable
            /// types.
            /// </summary>
            public int? N { get; set; }
            public int? TimeMin { get; set; }
            public int? Duration { get; set; }
            public double PrecipitationD { get; set; }
            public double DepthAreaAdjust { get; set; }
            public double AdjustedP { get; set; }
            public double OrdinateR { get; set; }
            public double CummulativeRain { get; set; }
        }

    }
}
