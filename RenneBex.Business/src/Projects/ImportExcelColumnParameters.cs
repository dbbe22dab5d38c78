/*
 * Lists the spreadsheet column headers an import recognises, each mapped to a zero-based position
 * and a flag saying whether the column must be present. The table is built once, when the class is
 * first used, and every caller shares it through the static field.
 */
using System.Collections.Generic;

namespace RenneBex.Business.Projects
{
    public class ImportExcelColumnParameters
    {
        /// <summary>
        /// Keys are exact header text compared ordinally, so "activity id" or a trailing space does
        /// not match "Activity ID". Orders run 0 to 33 without gaps over 34 entries, and only the
        /// first six, Activity ID through Predecessor, are mandatory. Adding a key that is already
        /// present throws at type initialization. Because the field is public and not readonly, any
        /// edit to it or to its ExcelColumn objects is seen by every later lookup.
        /// </summary>
        public static Dictionary<string, ExcelColumn> columnLookup = new Dictionary<string, ExcelColumn>  
      {{"Activity ID" , new ExcelColumn(){Order = 0 , IsMandatory = true}},
        {"Activity Name" , new ExcelColumn(){Order = 1 , IsMandatory = true}},
        {"Start" , new ExcelColumn(){Order = 2 , IsMandatory = true,}},
        {"Finish" , new ExcelColumn(){Order = 3 , IsMandatory = true,}},
        {"Parent ID" , new ExcelColumn(){Order = 4 , IsMandatory = true}},
        {"Predecessor" , new ExcelColumn(){Order = 5 , IsMandatory = true,}},
        {"Project Name" , new ExcelColumn(){Order = 6 , IsMandatory = false}},
        {"Physical % Complete" , new ExcelColumn(){Order = 7 , IsMandatory = false,}},
        {"Original Duration" , new ExcelColumn(){Order = 8 , IsMandatory = false}},
        {"Actual Start" , new ExcelColumn(){Order = 9 , IsMandatory = false}},
        {"Actual Finish" , new ExcelColumn(){Order = 10 , IsMandatory = false}},
        {"Late Start" , new ExcelColumn(){Order = 11 , IsMandatory = false}},
        {"Late Finish" , new ExcelColumn(){Order = 12 , IsMandatory = false}},
        {"Baseline Start" , new ExcelColumn(){Order = 13 , IsMandatory = false}},
        {"Baseline Finish" , new ExcelColumn(){Order = 14 , IsMandatory = false}},
        {"Resource Name" , new ExcelColumn(){Order = 15 , IsMandatory = false}},
        {"Budget Labour Unit" , new ExcelColumn(){Order = 16 , IsMandatory = false}},
        {"Budget Nonlabour Unit" , new ExcelColumn(){Order = 17 , IsMandatory = false}},
        {"Actual Labour Unit" , new ExcelColumn(){Order = 18 , IsMandatory = false}},
        {"Actual Nonlabour Unit" , new ExcelColumn(){Order = 19 , IsMandatory = false}},
        {"Remaining Labour Unit" , new ExcelColumn(){Order = 20 , IsMandatory = false}},
        {"Remaining Nonlabour Unit" , new ExcelColumn(){Order = 21 , IsMandatory = false}},
        {"Baseline Labour Unit" , new ExcelColumn(){Order = 22 , IsMandatory = false}},
        {"Baseline Nonlabour Unit" , new ExcelColumn(){Order = 23 , IsMandatory = false}},
        {"UDF01" , new ExcelColumn(){Order = 24 , IsMandatory = false}},
        {"UDF02" , new ExcelColumn(){Order = 25 , IsMandatory = false}},
        {"UDF03" , new ExcelColumn(){Order = 26 , IsMandatory = false}},
        {"UDF04" , new ExcelColumn(){Order = 27 , IsMandatory = false}},
        {"UDF05" , new ExcelColumn(){Order = 28 , IsMandatory = false}},
        {"UDF06" , new ExcelColumn(){Order = 29 , IsMandatory = false}},
        {"UDF07" , new ExcelColumn(){Order = 30 , IsMandatory = false}},
        {"UDF08" , new ExcelColumn(){Order = 31 , IsMandatory = false}},
        {"UDF09" , new ExcelColumn(){Order = 32 , IsMandatory = false}},
        {"UDF10" , new ExcelColumn(){Order = 33 , IsMandatory = false}},
      }; 
    }

    /// <summary>
    /// A mutable pair of values with no constructor: a new ExcelColumn has Order 0 and IsMandatory
    /// false until set.
    /// </summary>
    public class ExcelColumn
    {
        public int Order { get; set; }
        public bool IsMandatory { get; set; }

    }
}
