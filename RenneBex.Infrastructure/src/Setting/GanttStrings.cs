/*
 * Holds fixed caption text for Gantt timescale formats. Each tier (year, half year, quarter,
 * month, week, day, and full date or time) has labels showing sample output, plus long and short
 * unit words. Everything is a public const string on a class with no other members, so callers
 * read the values directly without any instance or setup.
 */
namespace RenneBex.Infrastructure.Setting
{
    /// <summary>
    /// These are const fields, so their values are copied into each referencing assembly at compile
    /// time. An edited string reaches callers only after they are rebuilt.
    /// </summary>
    public class GanttStrings
    {
        /// <summary>
        /// Labels show sample output rather than a format pattern. The From start and From end
        /// pairs number in opposite directions: Year 1 comes before Year 2 in one and after it in
        /// the other.
        /// </summary>
        public const string tsdYear_20152016 = "2015, 2016, … ";
        public const string tsdYear_15 = "’15, ’16, ..";
        public const string tsdYear_Year1FromStart = " Year 1, Year 2 (From start)";
        public const string tsdYear_Y1FromStart = " Y1, Y2 (From start)";
        public const string tsdYear_Year2FromEnd = " Year 2, Year 1 (From end)";
        public const string tsdYear_Y2FromEnd = " Y2, Y1 (From end)";
        /// <summary>
        /// Unit words come in long and short pairs, here Year and Y, matching the two label forms
        /// above such as Year 1 and Y1.
        /// </summary>
        public const string Year = "Year";
        public const string Y = "Y";
        public const string tsdHalfYear_1st2ndHalf = "1st Half, 2nd Half,…";
        /// <summary>
        /// The apostrophe characters differ between labels: this one uses a left single quote,
        /// others use a right single quote or a plain ASCII apostrophe, so an exact comparison
        /// needs the same character.
        /// </summary>
        public const string tsdHalfYear_1st2ndInclYear = "1st Half ‘16, 2nd Half ‘16,…";
        public const string tsdHalfYear_Half12 = "Half 1, Half 2,…";
        public const string tsdHalfYear_Half12InclYear = "Half 1 ‘16, Half 2 ‘16,… ";
        public const string tsdHalfYear_H12 = "H1, H2,…";
        public const string tsdHalfYear_H12SinglQuotesIncYear = "H1’16, H2’16, …";
        public const string Half = "Half";
        public const string H = "H";
        public const string tdsQuarter_1stQuarter = "1st Quarter";
        public const string tdsQuarter_Qtr1dashYear = "Qtr 1 ’16, Qtr 2 ’16, …";
        public const string tdsQuarter_Q12 = "Q1, Q2, …";
        public const string tdsQuarter_Q1dashYear = "Q1 ’16, Q2 ’16, …";
        public const string Quarter = "Quarter";
        public const string Q = "Q";
        /// <summary>
        /// Quarter has three unit words because its labels use both the Q1 form and the Qtr 1 form.
        /// </summary>
        public const string Qtr = "Qtr";
        public const string tdsMonth_January = "January";
        public const string tdsMonth_JanFeb = "Jan, Feb, …";
        public const string tdsMonth_JF = "J, F, … ";
        public const string tdsMonth_0102 = "01, 02,";
        public const string tdsMonth_01dashYear16 = "01 ’16, 02 ’16, …";
        /// <summary>
        /// Several labels keep leading or trailing spaces, as this one does, and that whitespace is
        /// part of the value wherever it is shown or compared.
        /// </summary>
        public const string tdsMonth_Month12FromStart = " Month 1, Month 2, (From start)";
        public const string tdsMonth_M1M2FromStart = " M1, M2, (From start)";
        public const string tdsMonth_Month21FromEnd = " Month 2, Month 1, (From end)";
        public const string tdsMonth_M1M2FromEnd = " M2, M1, (From end)";
        public const string Month = "Month";
        public const string M = "M";
        public const string tdsWeek_Week123Number = "1, 2, …52, 1, 2";
        public const string tdsWeek_Mon152 = "Mon 1, … Mon 52, Mon 1";
        public const string tdsWeek_Week1FromStart = " Week 1, Week 2, (From start)";
        public const string tdsWeek_W12FromStart = " W1, W2, (From start)";
        public const string tdsWeek_Week1FromEnd = " Week 2, Week 1, (From end)";
        public const string tdsWeek_W12FromEnd = " W2, W1, (From end)";
        public const string Week = "Week";
        public const string W = "W";
        /// <summary>
        /// Day-name labels shrink from full names to one letter, then add the calendar day number
        /// in spaced and unspaced forms.
        /// </summary>
        public const string tds_MondayDayname = " Monday, Tuesday, … ";
        public const string tds_Mon3disgitname = " Mon, Tue, … ";
        public const string tds_Mo2disgitname = " Mo, Tu, … ";
        public const string tds_M1Digitname = " M, T,W … ";
        public const string tds_Mo28CalnderDaymumber = " Mo 28, Tue 29, … ";
        public const string tds_M28T29CalnderDaymumber = " M 28, T 29, …";
        public const string tds_M28T29_CalnderDay = " M28, T29, … ";
        public const string tds_Daymonth2digit = "28-01, 29-01, …";
        public const string tds_Calendardaynumber = "01, 02, 03, … ";
        public const string tdsDay1fromstart = " Day 1, Day 2, (From start)";
        public const string tdsD1fromstart = " D1, D2, D3, D4 (From start)";
        public const string tdsDay1fromend = " Day 2, Day 1, (From end)";
        public const string tdsD1fromend = " D4, D3, D2, D2 (From end)";
        public const string D = "D";
        public const string Day = "Day";
        /// <summary>
        /// These labels preview a sample date, January 25, with or without the 12:33 PM time, the
        /// weekday, and a two- or four-digit year.
        /// </summary>
        public const string tds1slash25slash091233PM = "1/25/09 12:33 PM";
        public const string tds1slash25slash09 = "1/25/09";
        public const string tds1slash25slash2009 = "1/25/2009";
        public const string tdsJanuary25c20091233PM = "January 25, 2009 12:33 PM";
        public const string tdsJanuary25c2009 = "January 25, 2009";
        public const string tdsJan251233PM = "Jan 25 12:33 PM";
        public const string tdsJan25cmap_09 = "Jan 25, '09";
        public const string tdsJanuary_25 = "January 25";
        public const string tdsJan25 = "Jan 25";
        public const string tdsSun1slash25slash091233PM = "Sun 1/25/09 12:33 PM";
        public const string tdsSun1slash25slash09 = "Sun 1/25/09";
        public const string tdsSunJan25cmap_12 = "Sun Jan 25, '12";
        public const string tdsSun1233PM = "Sun 12:33 PM";
        public const string tdsSunJan_25 = "Sun Jan 25";
        public const string tdsSun1slash_25 = "Sun 1/25";
        public const string tdsSun_25 = "Sun 25";
        public const string tds1slash25 = "1/25";
        public const string tds25 = "25";
        public const string tds1233PM = "12:33 PM";
        public const string tds2009dash01dash01 = "2009-01-25";
        public const string tds01dashJandash2009 = "25-Jan-2009";
    }
}
