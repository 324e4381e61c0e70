using System;
using System.Collections.Generic;
using System.Linq;

namespace GalraNo.Models
{
    /// <summary>
    /// Depth and hourly intensity for any duration, using the same power-law bands as
    /// HyetographModel but without area reduction.
    /// </summary>
    public class Interpolation
    {
        // Create a list of all the available durations in minutes
        List<double> times = new List<double>() { 5, 10, 15, 30, 60, 120, 180, 360, 720, 1440 };

        // Create a dictionary to allow us to get the key once we have the value
        private Dictionary<double, string> dict = new Dictionary<double, string>()
             { { 5,  "D05M" }, { 10,  "D10M" },  { 15 ,  "D15M" }, { 30,  "D30M" },
               { 60, "D60M" }, { 120, "D02H" }, { 180, "D03H" }, { 360, "D06H" },
               { 720 , "D12H" }, {1440, "D24H" } };

        /// <summary>
        ///  Method to calculate interpolated itensity values and user input times using lookup table
        /// </summary>
        /// <param name="inputTime">The user input itme in minutes</param>
        /// <returns>Tuple of the interpolated depth and the intensity per hour</returns>
        public Tuple<double, double> Interpolate(double inputTime)
        {
            //Create empty variables for looping 
            double interpolatedIntensity = 0;
            double calcIntensityHour = 0;

            // Check if user input matches time in the dictionary first
            // And skip the loop
            if (times.Contains(inputTime))
            {
                // An exact table duration returns the stored depth unrounded. List.Contains
                // compares doubles exactly, so 30.0000001 takes the interpolated path.
                string intKey = dict[inputTime];
                interpolatedIntensity = Models.IntensityValues.GetPropertyValue(Views.TabViewMain.intensityValues, intKey);
                // Hourly intensity is depth × 60 / minutes, e.g. 1.2 over 30 minutes gives 2.4 per
                // hour. inputTime must be positive.
                calcIntensityHour = Math.Round(interpolatedIntensity * 60 / inputTime, 3);
                return Tuple.Create(interpolatedIntensity, calcIntensityHour);
            }

            //Create variable from dictionary in each interpolation inout such as 5.Value = D05M
            // D02H = 120M , D03H = 180M, D06H = 360m, D12H = 720M, D24H = 1440M/24H;    D60M = 60M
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

            //Calculate power variables, ptm
            double p5m = Math.Log(D05M / D10M) / Math.Log(0.5);
            // ln(2/3) is used here and for the 120/180 pair because those durations are not in a
            // 1:2 ratio.
            double p10m = Math.Log(D10M / D15M) / Math.Log(2.0 / 3.0);
            double p15m = Math.Log(D15M / D30M) / Math.Log(0.5);
            double p30m = Math.Log(D30M / D60M) / Math.Log(0.5);
            double p60m = Math.Log(D60M / D02H) / Math.Log(0.5);
            double p120m = Math.Log(D02H / D03H) / Math.Log(2.0 / 3.0);
            double p180m = Math.Log(D03H / D06H) / Math.Log(0.5);
            double p360m = Math.Log(D06H / D12H) / Math.Log(0.5);
            double p720m = Math.Log(D12H / D24H) / Math.Log(0.5);

            //Ensure value logic from DHSVM techical manual is followed
            
            if(inputTime <=10)
            {
                // Durations under 5 minutes extrapolate the 5-10 band, and durations over 1440
                // extrapolate the 12-24 hour band.
                interpolatedIntensity = D05M * Math.Pow(inputTime, p5m)/ Math.Pow(5.0, p5m);
            }

            else if (inputTime <= 15)
            {
                interpolatedIntensity = D10M * Math.Pow(inputTime, p10m) / Math.Pow(10.0, p10m);
            }

            else if (inputTime <= 30)
            {
                interpolatedIntensity = D15M * Math.Pow(inputTime, p15m) / Math.Pow(15.0, p15m);
            }

            else if (inputTime <= 60)
            {
                interpolatedIntensity = D30M * Math.Pow(inputTime, p30m) / Math.Pow(30.0, p30m);
            }

            else if (inputTime <= 120)
            {
                interpolatedIntensity = D60M * Math.Pow(inputTime, p60m) / Math.Pow(60.0, p60m);
            }

            else if (inputTime <= 180)
            {
                interpolatedIntensity = D02H * Math.Pow(inputTime, p120m) / Math.Pow(120.0, p120m);
            }

            else if (inputTime <= 360)
            {
                interpolatedIntensity = D03H * Math.Pow(inputTime, p180m) / Math.Pow(180.0, p180m);
            }

            else if (inputTime <= 720)
            {
                interpolatedIntensity = D06H * Math.Pow(inputTime, p360m) / Math.Pow(360, p360m);
            }

            else
            {
                interpolatedIntensity = D12H * Math.Pow(inputTime, p720m) / Math.Pow(720, p720m);
            }

            // Create a Round variable for the interplated intensity in hours

            calcIntensityHour = Math.Round(interpolatedIntensity * 60 / inputTime, 3);

            // Only this path rounds the depth to 3 decimals.
            return Tuple.Create(Math.Round(interpolatedIntensity, 3), calcIntensityHour);
        }
    }
}
