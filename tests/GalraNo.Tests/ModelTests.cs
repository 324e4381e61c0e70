/*
 * Runs xUnit checks on the rainfall models against one fixed set of site depths, and checks the
 * numbers against worked hand calculations. xUnit builds the class anew for each test, so the
 * constructor resets the shared static TabViewMain.intensityValues every time. The fact and theory
 * methods cover depth interpolation, the rational and SDUH hydrographs, the hyetograph,
 * curve-number runoff, area reduction and unit-hydrograph lookups. Two further tests check that
 * the tables read alike under a comma-decimal culture, and that each bound input class raises
 * PropertyChanged once under each writable property's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using GalraNo.Models;
using GalraNo.Views;
using Xunit;

namespace GalraNo.Tests
{
    /// <summary>
    /// The calculation jobs, run on the depths of the sample shapefile's west polygon, set as text
    /// the way a rainfall lookup sets them.
    /// </summary>
    public class ModelTests
    {
        public ModelTests()
        {
            // Ten depths in inches, from 5 minutes to 24 hours; the 6-hour 2.00 and the 24-hour
            // 3.30 are the totals the storm tests check against.
            TabViewMain.intensityValues = new IntensityValues
            {
                D05M = "0.29", D10M = "0.42", D15M = "0.50", D30M = "0.68", D60M = "0.93",
                D02H = "1.26", D03H = "1.50", D06H = "2.00", D12H = "2.65", D24H = "3.30"
            };
        }

        [Fact]
        public void InterpolationReturnsTableDepthsAndPowerLawBetweenThem()
        {
            var interpolation = new Interpolation();

            // A table duration gives its depth unchanged, and the intensity is that depth per
            // hour: 0.68 in over 30 min is 1.36 in/hr.
            Assert.Equal(Tuple.Create(0.68, 1.36), interpolation.Interpolate(30));
            // 45 min, 30-60 band: p = ln(0.68 / 0.93) / ln(0.5) = 0.4517,
            // 0.68 * 1.5^0.4517 = 0.8167 in, * 60 / 45 = 1.089 in/hr.
            Assert.Equal(Tuple.Create(0.817, 1.089), interpolation.Interpolate(45));
        }

        [Theory]
        // Each band's curve meets the next table depth at its upper edge, the 2/3 bands included.
        [InlineData(14.9999, 0.50)]
        [InlineData(179.9999, 1.50)]
        // Outside the table the outer bands go on: 0.29 * 0.5^0.5343 and 2.65 * 3^0.3165.
        [InlineData(2.5, 0.2)]
        [InlineData(2160, 3.752)]
        public void InterpolationBandsMeetAtTheirEdges(double minutes, double depth)
        {
            // The depth is compared to three decimals, so 14.9999 minutes still matches the
            // 15-minute depth of 0.50.
            Assert.Equal(depth, new Interpolation().Interpolate(minutes).Item1, 3);
        }

        [Fact]
        public void RationalHydrographCutsTheSixHourStormIntoNestedBlocks()
        {
            // I(15) = 7.44 * 2.00 * 15^-0.645 = 2.6857 in/hr, so Q = 0.5 * 2.6857 * 10 = 13.43 cfs.
            var rows = new RatHydroModel().RunModel(15, 0.5, 10, 13.43);

            // The sequence check below allows exactly 24 numbered blocks, so two of the 26 rows
            // carry no block number, and the first row is one of them.
            Assert.Equal(26, rows.Count);
            // The blocks together give back the 6-hour depth of 2.00 in, within 0.02.
            Assert.InRange(rows.Sum(r => r.Rain), 1.98, 2.02);
            Row peak = rows.OrderByDescending(r => r.Qcfs).First();
            // The peak row has the flow passed in as the last argument, and it falls in block 1,
            // the largest, at 255 min.
            Assert.Equal(13.43, peak.Qcfs);
            Assert.Equal(255, peak.TimeMin);
            Assert.Equal(1, peak.N);
            Assert.Equal(Enumerable.Range(1, 24), rows.Where(r => r.N.HasValue).Select(r => r.N.Value).OrderBy(n => n));
            // The smallest blocks come first (24, 23, then 21), after an unnumbered leading row.
            Assert.Equal(new double?[] { null, 24, 23, 21 }, rows.Take(4).Select(r => (double?)r.N));
            Assert.True(rows.First().Qcfs == 0 && rows.Last().Qcfs == 0 && rows.Last().TimeMin == 375);
        }

        [Fact]
        public void HyetographNestsTwentyFourHourlyBlocks()
        {
            // Area 0 gives a reduction factor of 1, so the hourly blocks add up to the unreduced
            // 24-hour depth.
            var rows = new HyetographModel().RunModel(60, new AreaAdjust().Adjust(0));

            Assert.Equal(24, rows.Count);
            Assert.Equal(Enumerable.Range(1, 24), rows.Select(r => r.N.Value).OrderBy(n => n));
            // The largest block, N 1, falls at 1020 min, which is hour 17.
            Assert.Equal(1020, rows.Single(r => r.N == 1).TimeMin);
            Assert.Equal(3.30, rows.Last().CummulativeRain, 6);
        }

        [Fact]
        public void SduhConvolvesTheExcessWithTheUnitHydrograph()
        {
            // A lag of 1 / 0.862 h gives tp = 1 h: at 60, 120, 180, 240 min q/qp is 1.00, 0.28,
            // 0.055, 0.011, times 484 cfs for 1 square mile.
            var model = new SDUHModel();
            var rows = model.RunModel(60, 80, 1 / 0.862, 1, new AreaAdjust().Adjust(1));

            // The ordinates are the q/qp ratios in the comment above times 484 (484 × 0.28 =
            // 135.52). They are padded with a 0 at each end, so index 1 is the first step's
            // ordinate and index 5 is zero.
            double[] u = { 0, 484, 135.52, 26.62, 5.324, 0 };
            Assert.Equal(u, model.UHTimeRows.Select(r => Math.Round(r.UHValue, 3)));
            for (int n = 0; n < rows.Count; n++)
            {
                double qn = 0;
                // Each excess block feeds the current step and the next four; for example, QN of
                // row 1 is excess0 × 135.52 + excess1 × 484.
                for (int k = Math.Max(0, n - 4); k <= n; k++)
                {
                    qn += rows[k].IncremetnalExcess * u[n - k + 1];
                }
                Assert.Equal(qn, rows[n].QN, 6);
            }
            Assert.Equal(rows.Max(r => r.QN), model.Q_Peak);
            Assert.True(model.Q_Peak > 0);
            // The flow peak comes no earlier than the largest rain block.
            Assert.True(rows.First(r => r.QN == model.Q_Peak).TimeMin >= rows.Single(r => r.N == 1).TimeMin);
        }

        [Fact]
        public void CurveNumberRunoffStartsAboveTwoTenthsOfS()
        {
            var noExcess = new SDUHModel().RunModel(60, 30, 1, 1, new AreaAdjust().Adjust(0));
            // CN 30: S = 23.3 in, 0.2 S = 4.67 in exceeds the 3.30 in day.
            Assert.All(noExcess, r => Assert.True(r.IncremetnalExcess == 0 && r.QN == 0));

            var rows = new SDUHHyetoModel().RunModel(60, 80, new AreaAdjust().Adjust(0));
            // CN 80: S = 2.5 in; Q = (3.30 - 0.5)^2 / (3.30 + 2.0) = 1.4792 in.
            Assert.Equal(1.4792, rows.Last().CummulativeExcess, 4);
            // The incremental excesses add up to the same cumulative runoff.
            Assert.Equal(1.4792, rows.Sum(r => r.IncremetnalExcess), 4);
            // No runoff is expected while the rain stays at or below 0.2 S = 0.5 in.
            Assert.All(rows.Where(r => r.CummulativeRain <= 0.5), r => Assert.Equal(0, r.CummulativeExcess));
        }
        [Theory]
        // An exact row, below 5 (from 1 at area 0), then halfway inside each band: 5-10, 10-100
        // by 10, 100-250 by 25 and 250-400 by 50 (6-hour column).
        [InlineData(20, 0.968)]
        [InlineData(2.5, 0.9955)]
        [InlineData(7.5, 0.987)]
        [InlineData(25, 0.961)]
        [InlineData(112.5, 0.8795)]
        [InlineData(325, 0.8285)]
        public void AreaAdjustInterpolatesWithinEachBand(double area, double sixHour)
        {
            // A value halfway between two rows is their mean; for example, 0.9955 at area 2.5 lies
            // midway between 1 at area 0 and 0.991 at area 5.
            Assert.Equal(sixHour, new AreaAdjust().Adjust(area)["_6hr"], 6);
        }

        [Fact]
        public void UnitHydrographQueryReadsExactBetweenAndPastTheTable()
        {
            // tp = 1 h: a row every 6 minutes, 484 cfs per square mile at the peak, 60 min.
            var unitHydrograph = new UnitHydrograph();

            Assert.Equal(484, unitHydrograph.QueryTable(60, 1, 1).Item1["InflowOrdinate"], 6);
            // With tp = 1 h, 63 min lies between the rows at 60 and 66 min, and it reads a ratio
            // of 0.995.
            Assert.Equal(0.995, unitHydrograph.QueryTable(63, 1, 1).Item1["DischargeRatio"], 6);
            // A 6-minute lag rounds the 0.1 and 0.2 ratios both to minute 1; the first is read.
            Assert.Equal(0.03, unitHydrograph.QueryTable(1, 1, 0.1).Item1["DischargeRatio"], 6);
            var past = unitHydrograph.QueryTable(400, 1, 1).Item1;
            // Past the end of the table, the time ratio stays at the last row's 5.0 and the
            // ordinate is 0.
            Assert.Equal(5.0, past["TimeRatio"]);
            Assert.Equal(0, past["InflowOrdinate"]);
        }

        [Fact]
        public void DataFilesReadAlikeUnderACommaDecimalCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German formatting uses a comma as the decimal separator. The culture is restored in
            // finally, so later tests in the same thread parse as before.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(0.968, new AreaAdjust().Adjust(20)["_6hr"], 6);
                Assert.Equal(0.995, new UnitHydrograph().QueryTable(63, 1, 1).Item1["DischargeRatio"], 6);
                // At a lag of 1/0.862 h, row 1 gives the same 0.03 ratio as the 0.1 lag query.
                Assert.Equal(0.03, new UnitHydrograph().GetTable(1, 1 / 0.862)[1].DischargeRatio, 6);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void BoundSettersNotifyUnderTheirPropertyNames()
        {
            INotifyPropertyChanged[] sources = { new IntensityValues(), new ProjectInfo(), new RatHydroInputFields(), new SDUHInputFields(), new HyetographInputFields() };
            foreach (INotifyPropertyChanged source in sources)
            {
                var named = new List<string>();
                source.PropertyChanged += (sender, e) => named.Add(e.PropertyName);
                var properties = source.GetType().GetProperties().Where(p => p.CanWrite).ToList();
                foreach (var property in properties)
                {
                    // Bool properties get true and every other property gets the string "1", so
                    // each writable property that is not a bool must accept a string.
                    property.SetValue(source, property.PropertyType == typeof(bool) ? (object)true : "1");
                }
                // Each setter must raise exactly one notification, named after its property and in
                // the order of setting.
                Assert.Equal(properties.Select(p => p.Name), named);
            }
        }
    }
}
