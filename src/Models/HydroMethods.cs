/*
 * Reads two XML lookup tables from the Data folder on every call and turns them into numbers for
 * callers. UnitHydrograph scales the rows of a ratio table by area and lag into rows of minutes
 * and inflow ordinates. GetTable returns all of these rows, while QueryTable also picks one minute
 * out of them, by exact match or by linear interpolation between neighbouring rows. AreaAdjust
 * reads factors for five durations by area and interpolates between table rows inside fixed area
 * bands. Neither class keeps state between calls, so calls can come in any order.
 */
using System;
using System.Globalization;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Collections.ObjectModel;

namespace GalraNo.Models
{
    /// <summary>
    /// Both methods load Data/unithydrograph.xml again on each call, through a relative path
    /// resolved against the process's current directory. They read TimeRatio and DischargeRatio
    /// from every row element, in document order.
    /// </summary>
    public class UnitHydrograph
    {

        /// <summary>
        /// Builds the table with the lag scaled by 0.862.
        /// </summary>
        public ObservableCollection<UnitHydroRow> GetTable(double inputArea, double inputLag)
        {
            // Reassigning the parameter makes every minute and ordinate below use the scaled lag.
            // QueryTable has no such factor, so for inputLag 1.0 a time ratio of 1.0 lands at
            // round(51.72) = 52 minutes here but at 60 minutes there.
            inputLag = inputLag * 0.862;
            string filePath = "Data/unithydrograph.xml";
            XDocument root = XDocument.Load(filePath);
            // The query is lazy and only runs in the foreach below. A row that lacks either child
            // element makes Element return null, and reading .Value then throws
            // NullReferenceException.
            var query = from p in root.Root.Descendants("row")
                        select new
                        {
                            time = p.Element("TimeRatio").Value,
                            discharge = p.Element("DischargeRatio").Value
                        };
            ObservableCollection<UnitHydroRow> resultTable = new ObservableCollection<UnitHydroRow>();
            foreach (var row in query)
            {

                UnitHydroRow row1 = new UnitHydroRow();
                // InvariantCulture makes '.' the decimal separator on any machine locale. Text
                // that is not a number throws FormatException.
                double timeRatio = Convert.ToDouble(row.time, CultureInfo.InvariantCulture);
                double dischargeRatio = Convert.ToDouble(row.discharge, CultureInfo.InvariantCulture);
                // Minutes are rounded to whole numbers. Two ratios can round to the same minute,
                // and then QueryTable reads the first of them for that minute.
                int timeMinutes = Convert.ToInt32(Math.Round((timeRatio * inputLag * 60), 0));
                // The ordinate grows with area and shrinks with lag. Example: discharge ratio 1.0,
                // area 2 and scaled lag 0.862 give 968 / 0.862 ≈ 1123. A lag of 0 makes every
                // minute 0 and the ordinate infinity, or NaN when the ratio is also 0.
                double inflowOrd = (dischargeRatio * 484 * inputArea) / inputLag;
                row1.TimeMin = timeMinutes;
                row1.TimeRatio = timeRatio;
                row1.DischargeRatio = dischargeRatio;
                row1.InflowOrdinate = inflowOrd;

                // Rows keep the file's order, and no sorting is done here.
                resultTable.Add(row1);
            }

            return resultTable;
        }

        /// <summary>
        /// Returns the values at one minute together with the full table, which is built from the
        /// lag as given. On an exact minute match it copies the first row at that minute. Otherwise
        /// it interpolates between the last row before inputTime and the first row after it. Past
        /// the last row it yields that row's values. The dictionary always keeps its four keys, and
        /// TimeMin is set to inputTime.
        /// </summary>
        public (Dictionary<string, double>, ObservableCollection<UnitHydroRow>) QueryTable(int inputTime, double inputArea, double inputLag)
        {
            string filePath = "Data/unithydrograph.xml";
            XDocument root = XDocument.Load(filePath);
            var query = from p in root.Root.Descendants("row")
                        select new
                        {
                            time = p.Element("TimeRatio").Value,
                            discharge = p.Element("DischargeRatio").Value
                        };
            Dictionary<string, double> rowData = new Dictionary<string, double>
            {
                { "TimeMin", 0 },
                { "TimeRatio", 0 },
                { "DischargeRatio", 0 },
                { "InflowOrdinate", 0 }
            };
            // One table step in minutes, assuming the time ratios are spaced 0.1 apart; between
            // two rows the interpolation below divides by their real gap instead. Convert.ToInt32
            // rounds, so inputLag 1.0 gives 6. Past the end, a step that rounds to 0 makes the
            // interpolation divide by zero, which for doubles yields infinity or NaN rather than
            // an exception.
            int timeInterval = Convert.ToInt32(0.1 * inputLag * 60);
            // Holds the minutes index for index with resultTable. The neighbour search below
            // treats list order as time order, so it finds the bracketing rows only when the file
            // lists them by ascending time.
            List<int> timeMinList = new List<int>();
            ObservableCollection<UnitHydroRow> resultTable = new ObservableCollection<UnitHydroRow>();
            foreach (var row in query)
            {
                UnitHydroRow row1 = new UnitHydroRow();
                double timeRatio = Convert.ToDouble(row.time, CultureInfo.InvariantCulture);
                double dischargeRatio = Convert.ToDouble(row.discharge, CultureInfo.InvariantCulture);
                int timeMinutes = Convert.ToInt32(Math.Round((timeRatio * inputLag * 60), 0));
                double inflowOrd = (dischargeRatio * 484 * inputArea) / inputLag;
                row1.TimeMin = timeMinutes;
                row1.TimeRatio = timeRatio;
                row1.DischargeRatio = dischargeRatio;
                row1.InflowOrdinate = inflowOrd;

                timeMinList.Add(timeMinutes);
                resultTable.Add(row1);
            }

            // Exact integer match on the rounded minutes. Any other inputTime goes to
            // interpolation.
            if (timeMinList.Contains(inputTime))
            {
                // With a lag under about ten minutes several rows round to inputTime; the first
                // of them is read.
                var queryRows = resultTable.Where((row1, index) => row1.TimeMin == inputTime);
                rowData["TimeMin"] = inputTime;
                rowData["TimeRatio"] = queryRows.First().TimeRatio;
                rowData["DischargeRatio"] = queryRows.First().DischargeRatio;
                rowData["InflowOrdinate"] = queryRows.First().InflowOrdinate;
            }
            else
            {
                // List.Find returns 0, the default int, when no minute is greater than inputTime,
                // so 0 here means "past the end". If the first larger minute is itself 0, which
                // can only happen when inputTime is negative, it is read the same way.
                int timeMinAbove = timeMinList.Find(x => x > inputTime);
                int timeMinAboveIdx;
                if (timeMinAbove == 0)
                {
                    // Past the end, the last minute is taken. IndexOf finds its first occurrence
                    // and the next line reads the same value back, so timeMinAbove stays the last
                    // minute.
                    timeMinAbove = timeMinList[(timeMinList.Count - 1)];
                    timeMinAboveIdx = timeMinList.IndexOf(timeMinAbove);
                    timeMinAbove = timeMinList[timeMinAboveIdx];
                }
                else
                {
                    // Steps back one entry from the first larger minute, so timeMinAbove ends up
                    // holding the minute just below inputTime. If inputTime lies below the first
                    // row's minute, the index is -1 and the list indexer throws
                    // ArgumentOutOfRangeException.
                    timeMinAboveIdx = timeMinList.IndexOf(timeMinAbove) - 1;
                    timeMinAbove = timeMinList[timeMinAboveIdx];
                }
                // Single throws InvalidOperationException when more than one row rounded to this
                // minute. The exact-match branch avoids this because it uses First.
                var queryRows = resultTable.Where((row1, index) => row1.TimeMin == timeMinAbove);
                int timeMinBelow = timeMinAbove;
                double timeRatioBelow = queryRows.Single().TimeRatio;
                double dischargeRatioBelow = queryRows.Single().DischargeRatio;
                // Uses the same formula as the table rows, so this equals that row's
                // InflowOrdinate.
                double inflowOrdBelow = dischargeRatioBelow * 484 * inputArea / inputLag;

                // Repeats the search to get the upper neighbour. Past the end it falls back to the
                // last minute, so both ends then point at the same row.
                int timeMinAbove2 = timeMinList.Find(x => x > inputTime);
                if (timeMinAbove2 == 0)
                {
                    timeMinAbove2 = timeMinList[(timeMinList.Count - 1)];
                }
                var queryRows2 = resultTable.Where((row1, index) => row1.TimeMin == timeMinAbove2);
                double timeRatioAbove = queryRows2.Single().TimeRatio;
                double dischargeRatioAbove = queryRows2.Single().DischargeRatio;
                double inflowOrdAbove = dischargeRatioAbove * 484 * inputArea / inputLag;
                // Only a real positive gap replaces the default step. Past the end both ends are
                // the last row, so the default step stays and every difference below is zero.
                // Example: last row at 120, inputLag 1.0, inputTime 150 gives a fraction of (150 -
                // 120) / 6 = 5, which multiplies zero, so the results equal the last row's values.
                if (timeMinAbove2 > timeMinBelow)
                {
                    timeInterval = timeMinAbove2 - timeMinBelow;
                }
                rowData["TimeMin"] = inputTime;
                // Linear interpolation from the row at timeMinBelow toward the next row, over the
                // timeInterval minutes between them. Example: inputLag 2.0 gives rows at 24 and
                // 36; at inputTime 30 the fraction is (30 - 24) / 12 = 0.5.
                rowData["TimeRatio"] = timeRatioBelow + (double)(inputTime - timeMinBelow) / timeInterval * (timeRatioAbove - timeRatioBelow);
                rowData["DischargeRatio"] = dischargeRatioBelow + (double)(inputTime - timeMinBelow) / timeInterval * (dischargeRatioAbove - dischargeRatioBelow);
                // The ordinate is linear in the discharge ratio, so interpolating it gives the
                // same result as applying the ordinate formula to the interpolated discharge
                // ratio.
                rowData["InflowOrdinate"] = inflowOrdBelow + (double)(inputTime - timeMinBelow) / timeInterval * (inflowOrdAbove - inflowOrdBelow);
            }
            // resultTable holds every row whichever branch ran, unlike GetTable, it is not scaled
            // by 0.862.
            return (rowData, resultTable);
        }
    }

    /// <summary>
    /// Loads Data/adjustarea.xml on each call and returns factors keyed by duration for one area.
    /// </summary>
    public class AreaAdjust
    {
        /// <summary>
        /// Uses an exact table row when inputArea equals a listed area. Otherwise it picks a band
        /// by the value of inputArea: below 5, below 10, below 100, below 250 or below 400. Each
        /// band has its own pair of rows and its own divisor.
        /// </summary>
        public Dictionary<string, double> Adjust(double inputArea)
        {
            string filePath = "Data/adjustarea.xml";
            XDocument root = XDocument.Load(filePath);
            // These zeros are what the caller gets when no branch runs. That happens for an area
            // of 400 or more that is not in the table, and for NaN, since every comparison with
            // NaN is false.
            Dictionary<string, double> adjusted = new Dictionary<string, double>
            {
                { "_30min", 0 },
                { "_1hr", 0 },
                { "_3hr", 0 },
                { "_6hr", 0},
                { "_24hr", 0 }
            };

            var queryAreaMi = from p in root.Root.Descendants("row").Elements("areami2")
                              select p;
            List<double> areaList = new List<double>();
            foreach (var row in queryAreaMi)
            {
                // Convert.ToInt32(string) parses with the current culture and throws
                // FormatException on text such as "2.5". The values are stored as doubles so that
                // Contains can compare them with inputArea.
                areaList.Add(Convert.ToInt32(row.Value));
            }


            // Exact double equality, so only whole areas listed in the table match. For example,
            // 20.0 can match while 20.4 falls through to the bands. The where clause then compares
            // the row text with the rounded area printed with no decimals, such as "20".
            if (areaList.Contains(inputArea))
            {
                var query = from p in root.Root.Descendants("row")
                            where p.Element("areami2").Value == Math.Round(inputArea, 0).ToString()
                            select new
                            {
                                _30min = p.Element("_30min").Value,
                                _1hr = p.Element("_1hr").Value,
                                _3hr = p.Element("_3hr").Value,
                                _6hr = p.Element("_6hr").Value,
                                _24hr = p.Element("_24hr").Value,
                            };
                // Each Single call runs the lazy query again and rescans the document. It throws
                // unless exactly one row carries that area text.
                adjusted["_30min"] = Convert.ToDouble(query.Single()._30min, CultureInfo.InvariantCulture);
                adjusted["_1hr"] = Convert.ToDouble(query.Single()._1hr, CultureInfo.InvariantCulture);
                adjusted["_3hr"] = Convert.ToDouble(query.Single()._3hr, CultureInfo.InvariantCulture);
                adjusted["_6hr"] = Convert.ToDouble(query.Single()._6hr, CultureInfo.InvariantCulture);
                adjusted["_24hr"] = Convert.ToDouble(query.Single()._24hr, CultureInfo.InvariantCulture);
            }
            else if (inputArea < 5.0)
            {
                // Negative areas also land in this band.
                var queryBelow = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == "0"
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                var queryAbove = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == "5"
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };

                // Scales the difference between the "5" and "0" rows but adds the constant 1
                // rather than the "0" row's own value. Example: 30-minute factors of 1.0 at "0"
                // and 0.9 at "5", with inputArea 2.5, give 0.5 * (0.9 - 1.0) + 1 = 0.95. A
                // negative area extrapolates past that base.
                adjusted["_30min"] = (inputArea / 5.0) * (Convert.ToDouble(queryAbove.Single()._30min, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture)) + 1;
                adjusted["_1hr"] = (inputArea / 5.0) * (Convert.ToDouble(queryAbove.Single()._1hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture)) + 1;
                adjusted["_3hr"] = (inputArea / 5.0) * (Convert.ToDouble(queryAbove.Single()._3hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture)) + 1;
                adjusted["_6hr"] = (inputArea / 5.0) * (Convert.ToDouble(queryAbove.Single()._6hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture)) + 1;
                adjusted["_24hr"] = (inputArea / 5.0) * (Convert.ToDouble(queryAbove.Single()._24hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture)) + 1;
            }
            else if (inputArea < 10.0)
            {
                // Uses the fixed rows "5" and "10" as the two ends.
                var queryBelow = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == "5"
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                var queryAbove = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == "10"
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                // The fraction (inputArea - 5) / 5 runs from 0 at area 5 to 1 at area 10. For
                // example, 7.5 lands halfway between the two rows' factors.
                adjusted["_30min"] = ((inputArea - 5.0) / 5.0) * (Convert.ToDouble(queryAbove.Single()._30min, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture);
                adjusted["_1hr"] = ((inputArea - 5.0) / 5.0) * (Convert.ToDouble(queryAbove.Single()._1hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture);
                adjusted["_3hr"] = ((inputArea - 5.0) / 5.0) * (Convert.ToDouble(queryAbove.Single()._3hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture);
                adjusted["_6hr"] = ((inputArea - 5.0) / 5.0) * (Convert.ToDouble(queryAbove.Single()._6hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture);
                adjusted["_24hr"] = ((inputArea - 5.0) / 5.0) * (Convert.ToDouble(queryAbove.Single()._24hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture);
            }
            else if (inputArea < 100.0)
            {
                // Takes the first listed area above inputArea and the entry just before it. This
                // brackets inputArea only when the file lists areas in ascending order. The list
                // holds parsed integers, so ToString prints whole-number text that can match the
                // areami2 values.
                double areaAbove = areaList.Find(x => x > inputArea);
                int areaBelowIdx = areaList.IndexOf(areaAbove) - 1;
                double areaBelow = areaList[areaBelowIdx];
                var queryAbove = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == areaAbove.ToString()
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                var queryBelow = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == areaBelow.ToString()
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                // The fraction divides by a fixed 10 rather than by areaAbove - areaBelow, so it
                // reaches 1 at areaBelow + 10. Example: rows 20 and 30 with inputArea 24 give 0.4
                // of the way from the 20 row's factor to the 30 row's.
                adjusted["_30min"] = ((inputArea - areaBelow) / 10.0) * (Convert.ToDouble(queryAbove.Single()._30min, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture);
                adjusted["_1hr"] = ((inputArea - areaBelow) / 10.0) * (Convert.ToDouble(queryAbove.Single()._1hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture);
                adjusted["_3hr"] = ((inputArea - areaBelow) / 10.0) * (Convert.ToDouble(queryAbove.Single()._3hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture);
                adjusted["_6hr"] = ((inputArea - areaBelow) / 10.0) * (Convert.ToDouble(queryAbove.Single()._6hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture);
                adjusted["_24hr"] = ((inputArea - areaBelow) / 10.0) * (Convert.ToDouble(queryAbove.Single()._24hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture);
            }
            else if (inputArea < 250.0)
            {
                // Same neighbour search as the band below 100, with a different divisor.
                double areaAbove = areaList.Find(x => x > inputArea);
                int areaBelowIdx = areaList.IndexOf(areaAbove) - 1;
                double areaBelow = areaList[areaBelowIdx];
                var queryAbove = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == areaAbove.ToString()
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                var queryBelow = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == areaBelow.ToString()
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                // Fixed divisor 25. Example: rows 100 and 125 with inputArea 110 give 10 / 25 =
                // 0.4.
                adjusted["_30min"] = ((inputArea - areaBelow) / 25.0) * (Convert.ToDouble(queryAbove.Single()._30min, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture);
                adjusted["_1hr"] = ((inputArea - areaBelow) / 25.0) * (Convert.ToDouble(queryAbove.Single()._1hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture);
                adjusted["_3hr"] = ((inputArea - areaBelow) / 25.0) * (Convert.ToDouble(queryAbove.Single()._3hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture);
                adjusted["_6hr"] = ((inputArea - areaBelow) / 25.0) * (Convert.ToDouble(queryAbove.Single()._6hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture);
                adjusted["_24hr"] = ((inputArea - areaBelow) / 25.0) * (Convert.ToDouble(queryAbove.Single()._24hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture);
            }
            else if (inputArea < 400.0)
            {
                // Same neighbour search again, for the last band.
                double areaAbove = areaList.Find(x => x > inputArea);
                int areaBelowIdx = areaList.IndexOf(areaAbove) - 1;
                double areaBelow = areaList[areaBelowIdx];
                var queryAbove = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == areaAbove.ToString()
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                var queryBelow = from p in root.Root.Descendants("row")
                                 where p.Element("areami2").Value == areaBelow.ToString()
                                 select new
                                 {
                                     _30min = p.Element("_30min").Value,
                                     _1hr = p.Element("_1hr").Value,
                                     _3hr = p.Element("_3hr").Value,
                                     _6hr = p.Element("_6hr").Value,
                                     _24hr = p.Element("_24hr").Value,
                                 };
                // Fixed divisor 50. Example: rows 250 and 300 with inputArea 275 give 25 / 50 =
                // 0.5, the midpoint of the two rows' factors.
                adjusted["_30min"] = ((inputArea - areaBelow) / 50.0) * (Convert.ToDouble(queryAbove.Single()._30min, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._30min, CultureInfo.InvariantCulture);
                adjusted["_1hr"] = ((inputArea - areaBelow) / 50.0) * (Convert.ToDouble(queryAbove.Single()._1hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._1hr, CultureInfo.InvariantCulture);
                adjusted["_3hr"] = ((inputArea - areaBelow) / 50.0) * (Convert.ToDouble(queryAbove.Single()._3hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._3hr, CultureInfo.InvariantCulture);
                adjusted["_6hr"] = ((inputArea - areaBelow) / 50.0) * (Convert.ToDouble(queryAbove.Single()._6hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._6hr, CultureInfo.InvariantCulture);
                adjusted["_24hr"] = ((inputArea - areaBelow) / 50.0) * (Convert.ToDouble(queryAbove.Single()._24hr, CultureInfo.InvariantCulture) - Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture)) + Convert.ToDouble(queryBelow.Single()._24hr, CultureInfo.InvariantCulture);
            }
            // At 400 and above, only an exact table match fills in values. Otherwise all five
            // factors stay 0.
            return adjusted;
        }
    }
}
