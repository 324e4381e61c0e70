/*
 * Plain settable data row, separate from the nested HyetographModel.Row; here TimeMin is a double.
 */
namespace GalraNo.Models
{
    public class Row
    {
        public double TimeHour { get; set; }
        public double TimeMin { get; set; }
        public double Qcfs { get; set; }
        public double IinHour { get; set; }
        public double Rain { get; set; }
        public int? N { get; set; }
       
    }
}
