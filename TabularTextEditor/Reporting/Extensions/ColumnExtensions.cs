using System;
using System.Linq;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace GalroRo.Products.TabularTextEditor.Reporting.Extensions {
    /// <summary>
    /// Utility extension methods for ReportSource::Column objects
    /// </summary>
    public static class ColumnExtensions {
        #region Type Conversion

        /// <summary>
        /// Does the given object match the column's system type
        /// </summary>
        public static bool IsCorrectType(this Column colSource, object objSource) {
            // A null value counts as matching every column type, so empty cells always pass this
            // check.
            if (objSource == null) return true;
            return colSource.SystemType.IsInstanceOfType(objSource);
        }

        /// <summary>
        /// Does the given object match the column's system type
        /// and if so, return the value, otherwise NULL
        /// </summary>
        public static object GetTypedValue(this Column colSource, object objSource) {
            if (objSource == null) return null;
            if (colSource.SystemType.IsInstanceOfType(objSource)) {
                return objSource;
            }
            return null;
        }

        /// <summary>
        /// Convert an object to the correct type for this column
        /// or cast an instant exception
        /// </summary>
        public static object ConvertType(this Column colSource, object objSource) {
            if (objSource == null) return null;

            if (objSource is string) {
                return colSource.ParseValue(objSource as string);
            }

            // A value already of the column's system type is only normalised here: dates lose
            // their time part and times keep only the time of day.
            if (colSource.SystemType.IsInstanceOfType(objSource)) {
                switch (colSource.OutputType) {
                    case Column.ColumnType.Date:
                        return ((DateTime)objSource).Date;
                    case Column.ColumnType.Time:
                        // Time values always sit on DateTime.MinValue, so 2020-05-01 14:30 becomes
                        // 0001-01-01 14:30 and two times compare by time of day alone.
                        return DateTime.MinValue.Add(((DateTime)objSource).TimeOfDay);

                    default:
                        return objSource;
                }
            } else {
                if (colSource.OutputType == Column.ColumnType.Number) {
                    // Number columns floor through decimal before the cast, so 3.7 becomes 3 and
                    // -3.2 becomes -4. A value outside the long range throws instead of wrapping.
                    return (long)Math.Floor((decimal)Convert.ChangeType(objSource, typeof(decimal), System.Globalization.CultureInfo.CurrentCulture));
                }
                return Convert.ChangeType(objSource, colSource.SystemType, System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Convert an object to the correct type for this column
        /// or return false
        /// </summary>
        public static bool TryConvertType(this Column colSource, object objSource, out object objRet) {
            objRet = null;

            // Null converts to null and counts as success, matching ConvertType.
            if (objSource == null) return true;
            if (objSource is string) {
                return colSource.TryParseValue(objSource as string, out objRet);
            }

            if (colSource.SystemType.IsInstanceOfType(objSource)) {
                switch (colSource.OutputType) {
                    case Column.ColumnType.Date:
                        objRet = ((DateTime)objSource).Date;
                        break;
                    case Column.ColumnType.Time:
                        objRet = DateTime.MinValue.Add(((DateTime)objSource).TimeOfDay);
                        break;
                    default:
                        objRet = objSource;
                        break;
                }
                return true;
            }

            try {
                if (colSource.OutputType == Column.ColumnType.Number) {
                    // This path floors through double while ConvertType uses decimal, so very
                    // large or very precise inputs can floor to a different long here than there.
                    objRet = (long)Math.Floor((double)Convert.ChangeType(objSource, typeof(double), CultureInfo.CurrentCulture));
                } else {
                    objRet = Convert.ChangeType(objSource, colSource.SystemType, CultureInfo.CurrentCulture);
                }

                return true;
            } catch (Exception) {
                return false;
            }
        }
        #endregion

        #region Parsing and Formatting
        /// <summary>
        /// Convert a string to an object, if necessary, for this column
        /// 
        /// Multiple try parse methods may be performed in order to accomodate
        /// the wide range of potential input formats
        /// 
        /// If an expected DateTime is in the format only, the other
        /// values would not exist, so we'd need to make sure
        /// that the date is minvalue and the time was analagous
        /// to the value on the date.
        /// 
        /// If an expected Time value is given (and we have a
        /// DateTime type) then the date would be given, but
        /// we are only really dealing with the Time of Day
        /// </summary>
        public static object ParseValue(this Column colSource, string strInput) {
            // Both null and empty input mean "no value", not a parse failure.
            if (String.IsNullOrEmpty(strInput)) return null;

            switch (colSource.OutputType) {
                case Column.ColumnType.Text:
                    return strInput;
                case Column.ColumnType.DateTime:
                    return DateTime.Parse(strInput, System.Globalization.CultureInfo.CurrentCulture);
                case Column.ColumnType.Date:
                    return DateTime.Parse(strInput, System.Globalization.CultureInfo.CurrentCulture).Date;
                case Column.ColumnType.Time:
                    // Any date part of the input is dropped. "14:30" and "2020-05-01 14:30" both
                    // become 0001-01-01 14:30.
                    return DateTime.MinValue + DateTime.Parse(strInput, System.Globalization.CultureInfo.CurrentCulture).TimeOfDay;
                case Column.ColumnType.Number:
                    return long.Parse(strInput, System.Globalization.CultureInfo.CurrentCulture);
                case Column.ColumnType.Currency:
                case Column.ColumnType.Percent:
                case Column.ColumnType.Decimal:
                    return decimal.Parse(strInput, System.Globalization.CultureInfo.CurrentCulture);
                case Column.ColumnType.Boolean:
                    bool bRet;
                    // The column's own "true;false" tokens are tried before bool.Parse, so a
                    // format such as "Yes;No" accepts "yes" as well as "True".
                    if (TryParseBooleanFormat(strInput, colSource.Format, out bRet)) {
                        return bRet;
                    } else {
                        return bool.Parse(strInput);
                    }
            }
            // Output types not listed above return the raw string unchanged.
            return strInput;
        }

        /// <summary>
        /// Try to convert a string to an object, if necessary, for this column
        /// This node returns success / failure instead of throwing exceptions
        /// 
        /// Multiple try parse methods may be performed in order to accomodate
        /// the wide range of potential input formats
        /// 
        /// If an expected DateTime is in the format only, the other
        /// values would not exist, so we'd need to make sure
        /// that the date is minvalue and the time was analagous
        /// to the value on the date.
        /// 
        /// If an expected Time value is given (and we have a
        /// DateTime type) then the date would be given, but
        /// we are only really dealing with the Time of Day
        /// </summary>
        public static bool TryParseValue(this Column colSource, string strInput, out object objRet) {
            objRet = null;
            // Empty input is a successful parse to null, not a failure.
            if (String.IsNullOrEmpty(strInput)) return true;

            bool bRet = false;
            DateTime dtInput;

            switch (colSource.OutputType) {
                case Column.ColumnType.Text:
                    objRet = strInput;
                    bRet = true;
                    break;
                case Column.ColumnType.DateTime:
                    if (DateTime.TryParse(strInput, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dtInput)) {
                        objRet = dtInput;
                        bRet = true;
                    }
                    break;
                case Column.ColumnType.Date:
                    if (DateTime.TryParse(strInput, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dtInput)) {
                        objRet = dtInput.Date;
                        bRet = true;
                    }
                    break;
                case Column.ColumnType.Time:
                    if (DateTime.TryParse(strInput, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dtInput)) {
                        objRet = DateTime.MinValue + dtInput.TimeOfDay;
                        bRet = true;
                    }
                    break;
                case Column.ColumnType.Number:
                    long lngVal;
                    // NumberStyles.Integer rejects decimal points and group separators, so "1,000"
                    // or "3.5" fail for Number columns.
                    if (long.TryParse(strInput, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out lngVal)) {
                        objRet = lngVal;
                        bRet = true;
                    }
                    break;
                case Column.ColumnType.Currency:
                case Column.ColumnType.Percent:
                case Column.ColumnType.Decimal:
                    decimal dDecimal;
                    // NumberStyles.Any accepts currency symbols, group separators, parentheses and
                    // exponents, so "$1,234.50" parses for Currency, Percent and Decimal.
                    if (decimal.TryParse(strInput, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out dDecimal)) {
                        objRet = dDecimal;
                        bRet = true;
                    }
                    break;
                case Column.ColumnType.Boolean:
                    bool bVal;
                    if (TryParseBooleanFormat(strInput, colSource.Format, out bVal)) {
                        objRet = bVal;
                        bRet = true;
                    } else {
                        if (bool.TryParse(strInput, out bVal)) {
                            objRet = bVal;
                            bRet = true;
                        }
                    }
                    break;
            }

            // Output types not handled above leave the result false, unlike ParseValue, which
            // returns the raw string for them.
            return bRet;
        }

        /// <summary>
        /// Format a value for display as human-readable output
        /// </summary>
        public static string FormatValue(this Column colSource, object objInput) {
            if (objInput == null) return colSource.NullText;

            // An empty Format falls through to ToString, and so does a Boolean format with fewer
            // than two tokens.
            if (colSource.Format.Length > 0) {
                switch (colSource.OutputType) {
                    case Column.ColumnType.Date:
                        // The column's Format is inserted straight into a composite format string.
                        // A Format containing a brace makes String.Format throw.
                        return String.Format("{0:" + colSource.Format + "}", objInput);
                    case Column.ColumnType.Boolean:
                        if (objInput is bool) {
                            string[] oTokens = colSource.Format.Split(';');
                            if (oTokens.Length > 1) {
                                // Boolean Format is read as "trueText;falseText", so "Yes;No"
                                // shows true as "Yes". Any tokens after the second are ignored.
                                return (bool)objInput ? oTokens[0] : oTokens[1];
                            }
                        }
                        break;
                    default:
                        return String.Format("{0:" + colSource.Format + "}", objInput);
                }
            }

            return objInput.ToString();
        }

        /// <summary>
        /// Format a value for appearance in a form input
        /// 
        /// This method FORGOES colSource.Format IF the type is not boolean
        /// </summary>
        public static string FormatValueForEdit(this Column colSource, object objInput) {
            // An edit field shows an empty string for null rather than the column's NullText.
            if (objInput == null) return string.Empty;

            string strFormat = string.Empty;
            switch (colSource.OutputType) {
                case Column.ColumnType.Text:
                    break;
                case Column.ColumnType.Date:
                    // Culture patterns are used here so that the text written by this method can
                    // be read back by ParseValue, which parses with CurrentCulture.
                    strFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    break;
                case Column.ColumnType.Time:
                    strFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                    break;
                case Column.ColumnType.DateTime:
                    strFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                        CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                    break;
                case Column.ColumnType.Currency:
                case Column.ColumnType.Percent:
                case Column.ColumnType.Number:
                case Column.ColumnType.Decimal:
                    // "G" drops currency symbols and percent scaling, so 0.25 in a Percent column
                    // edits as "0.25", not "25 %".
                    strFormat = "G";
                    break;
                case Column.ColumnType.Boolean:
                    if (objInput is bool) {
                        string[] oTokens = colSource.Format.Split(';');
                        if (oTokens.Length > 1) {
                            // Boolean tokens are kept for editing because TryParseBooleanFormat
                            // accepts the same tokens back.
                            return (bool)objInput ? oTokens[0] : oTokens[1];
                        }
                    }
                    break;
            }

            if (strFormat.Length > 0) {
                return String.Format("{0:" + strFormat + "}", objInput);
            }

            return objInput.ToString();
        }

        /// <summary>
        /// Output a value as pure data, without boolean replacement etc
        /// </summary>
        public static string FormatValueAsData(this Column colSource, object objInput) {
            if (objInput == null) return string.Empty;

            string strFormat = string.Empty;
            switch (colSource.OutputType) {
                case Column.ColumnType.Text:
                    break;
                case Column.ColumnType.Date:
                    // Fixed patterns make the output the same in every culture. Note that "/" in a
                    // .NET custom format is still replaced by the current culture's date
                    // separator.
                    strFormat = "yyyy/MM/dd";
                    break;
                case Column.ColumnType.Time:
                    strFormat = "HH:mm:ss";
                    break;
                case Column.ColumnType.DateTime:
                    strFormat = "yyyy/MM/dd HH:mm:ss";
                    break;
                case Column.ColumnType.Currency:
                case Column.ColumnType.Percent:
                case Column.ColumnType.Number:
                case Column.ColumnType.Decimal:
                    strFormat = "G";
                    break;
                case Column.ColumnType.Boolean:
                    // Boolean data is written with bool.ToString as "True" or "False", without the
                    // column's tokens.
                    break;
            }

            if (strFormat.Length > 0) {
                return String.Format("{0:" + strFormat + "}", objInput);
            }

            return objInput.ToString();
        }
        #endregion

        /// <summary>
        /// Create a random value for this column
        /// </summary>
        public static object RandomValue(this Column colSource, Random rndGenerator) {
            switch (colSource.OutputType) {
                case Column.ColumnType.Text:
                    return String.Format("Random Value {0}", rndGenerator.Next(Int32.MaxValue));
                case Column.ColumnType.Time:
                    // The result is a random time of day on DateTime.MinValue, matching how Time
                    // values are stored elsewhere.
                    return DateTime.MinValue.Add(new TimeSpan((long)(rndGenerator.NextDouble() * TimeSpan.TicksPerDay)));
                case Column.ColumnType.Date:
                    // Days are picked from zero to about (current year + 20) × 365. For the year
                    // 2000 that is up to 737,300 days, roughly year 2019 plus 20 years' worth, and
                    // the result is always at midnight.
                    return new DateTime((long)(rndGenerator.NextDouble() * (DateTime.Now.Year + 20) * 365d) * TimeSpan.TicksPerDay);
                case Column.ColumnType.DateTime:
                    // The range runs from tick 0 up to about 20 years past the current moment.
                    return new DateTime((long)(rndGenerator.NextDouble() * (DateTime.Now.Ticks + 20 * 365 * TimeSpan.TicksPerDay)));
                case Column.ColumnType.Number:
                    // Next excludes its upper bound, so Int32.MaxValue itself is never produced.
                    // The value is an int, not the long that Number parsing yields.
                    return rndGenerator.Next(Int32.MinValue, Int32.MaxValue);
                case Column.ColumnType.Decimal:
                    double dCeiling = 5e6; // 5 Million
                    // The value is spread across -2,500,000 to +2,500,000.
                    return (decimal)(rndGenerator.NextDouble() * dCeiling - dCeiling / 2.0d);
                case Column.ColumnType.Currency:
                    return (decimal)(rndGenerator.NextDouble() * 1e6 - 5e5); // plus/minus 500,000
                case Column.ColumnType.Percent:
                    return (decimal)(rndGenerator.NextDouble() * 2 - 1); // Plus / Minus 100%
                case Column.ColumnType.Boolean:
                    // Each value has an equal chance of being true or false.
                    return (rndGenerator.NextDouble() < 0.5) ? false : true;
            }
            // Output types not listed above get a text sample.
            return String.Format("Random Value {0}", rndGenerator.Next(Int32.MaxValue));
        }

        /// <summary>
        /// If this column is in boolean format and the format is populated, parse the
        /// boolean based on the given string and format
        /// </summary>
        static bool TryParseBooleanFormat(string strInput, string strFormat, out bool bRet) {
            // Format is read as "trueText;falseText". With fewer than two tokens nothing matches
            // and the caller falls back to bool parsing.
            string[] aValues = strFormat.Split(';');
            bRet = false;
            if (aValues.Length > 1) {
                // Only the input is trimmed, not the tokens. Matching ignores case, and if both
                // tokens are equal the true token wins.
                strInput = strInput.Trim();
                if (String.Compare(aValues[0], strInput, true) == 0) { bRet = true; return true; }
                if (String.Compare(aValues[1], strInput, true) == 0) { bRet = false; return true; }
            }
            return false;
        }
    }
}
