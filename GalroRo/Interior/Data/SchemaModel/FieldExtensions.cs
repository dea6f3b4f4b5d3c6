/*
 * Converts between a column type enumeration, CLR types, and broad type families such as Text or
 * Numeric, all as extension methods with no shared state. A caller can classify either side into a
 * family, or turn a CLR type into a FieldType and back. That round trip does not always return the
 * starting type: unsigned integers come back signed, decimal passes through Money, and char[]
 * comes back as string. Any case not listed falls to Unknown or null rather than throwing.
 */
using System;

namespace GalroRo.Interior.Data.SchemaModel
    {
    public static class FieldExtensions
        {
        /// <summary>
        /// Groups column types into broad families; anything not listed, including Unknown, maps to
        /// Unknown.
        /// </summary>
        public static FieldTypeOrientation GetFieldOrientation( this FieldType ftConvert )
            {
            switch( ftConvert)
                {
                case FieldType.Char:
                case FieldType.NChar:
                case FieldType.VarChar:
                case FieldType.NVarChar:
                case FieldType.Text:
                case FieldType.NText:
                    return FieldTypeOrientation.Text;
                // Integer, floating and money column types all count as Numeric, the same family
                // GetTypeOrientation gives their CLR types, so for example Money and decimal both
                // yield Numeric.
                case FieldType.Float:
                case FieldType.Decimal:
                case FieldType.Money:
                case FieldType.SmallMoney:
                case FieldType.Real:
                case FieldType.BigInt:
                case FieldType.Integer:
                case FieldType.SmallInt:
                case FieldType.TinyInt:
                    return FieldTypeOrientation.Numeric;
                case FieldType.DateTime:
                case FieldType.SmallDateTime:
                // Timestamp is grouped with dates here, yet FieldTypeToType maps it to byte[].
                case FieldType.Timestamp:
                    return FieldTypeOrientation.DateTime;
                case FieldType.Bit:
                    return FieldTypeOrientation.Boolean;
                case FieldType.UniqueIdentifier:
                    return FieldTypeOrientation.UniqueIdentifier;
                case FieldType.Binary:
                case FieldType.VarBinary:
                case FieldType.Image:
                    return FieldTypeOrientation.Binary;
                default:
                    return FieldTypeOrientation.Unknown;
                }
            }

        /// <summary>
        /// Classifies a CLR type into the same families used for FieldType, so a column and a value
        /// type can be compared by family. A null type gives TypeCode.Empty in the switch, fails
        /// every later check, and yields Unknown.
        /// </summary>
        public static FieldTypeOrientation GetTypeOrientation(this Type typConvert)
            {
            // GetTypeCode cannot tell Guid or arrays apart (they report Object), so those are
            // checked by type after the switch.
            switch(Type.GetTypeCode(typConvert) )
                {
                case TypeCode.Char:
                case TypeCode.String:
                    return FieldTypeOrientation.Text;
                // An enum type reports its underlying integer's TypeCode, so enums are classed as
                // Numeric here. Nullable types such as int? report Object, miss every check below,
                // and end as Unknown.
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return FieldTypeOrientation.Numeric;
                case TypeCode.DateTime:
                    return FieldTypeOrientation.DateTime;
                case TypeCode.Boolean:
                    return FieldTypeOrientation.Boolean;
                }
            if(typConvert == typeof(Guid))
                return FieldTypeOrientation.UniqueIdentifier;
            else if(typConvert == typeof(char[]))
                return FieldTypeOrientation.Text;
            else if(typConvert == typeof(byte[]))
                return FieldTypeOrientation.Binary;
            else
                return FieldTypeOrientation.Unknown;
            }


        //helpers
        public static FieldType TypeToFieldType(this Type typConvert )
            {
            // Picks one FieldType per CLR type where several could fit. For example, string
            // becomes NVarChar, never VarChar or Text, and char becomes NChar.
            switch( Type.GetTypeCode(typConvert))
                {
                case TypeCode.Boolean:
                    return FieldType.Bit;
                case TypeCode.DateTime:
                    return FieldType.DateTime;
                // decimal always becomes Money, not Decimal; FieldTypeToType turns Money back into
                // decimal, so decimal round-trips to decimal.
                case TypeCode.Decimal:
                    return FieldType.Money;
                case TypeCode.Single:
                    return FieldType.Real;
                case TypeCode.Double:
                    return FieldType.Float;
                case TypeCode.Char:
                    return FieldType.NChar;
                case TypeCode.String:
                    return FieldType.NVarChar;
                // Both sbyte and byte map to TinyInt, while TinyInt maps back only to byte.
                case TypeCode.SByte:
                    return FieldType.TinyInt;
                case TypeCode.Int16:
                    return FieldType.SmallInt;
                case TypeCode.Int32:
                    return FieldType.Integer;
                case TypeCode.Int64:
                    return FieldType.BigInt;
                case TypeCode.Byte:
                    return FieldType.TinyInt;
                // Unsigned types map to the signed FieldType of the same width, and
                // FieldTypeToType returns the signed CLR type. For example, uint gives Integer,
                // which gives back int, and ushort gives SmallInt, which gives back short.
                case TypeCode.UInt16:
                    return FieldType.SmallInt;
                case TypeCode.UInt32:
                    return FieldType.Integer;
                case TypeCode.UInt64:
                    return FieldType.BigInt;
                }

            // These types report TypeCode.Object, so they are matched by exact type. char[]
            // becomes NVarChar, which FieldTypeToType turns into string rather than char[]; byte[]
            // becomes Image, which gives back byte[]. Any other type, including a nullable type or
            // a class, gives Unknown.
            if(typConvert == typeof(Guid))
                return FieldType.UniqueIdentifier;
            else if(typConvert == typeof(char[]))
                return FieldType.NVarChar;
            else if(typConvert == typeof(byte[]))
                return FieldType.Image;
            else 
                return FieldType.Unknown;
            }

        /// <summary>
        /// Returns null for Unknown or any unlisted value, so callers must check before using the
        /// type.
        /// </summary>
        public static Type FieldTypeToType(this FieldType ftConvert)
            {
            // Many column types share one CLR type. For example, VarChar, NVarChar, Text and NText
            // all give string, so the FieldType cannot be recovered from the result alone.
            switch( ftConvert )
                {
                case FieldType.Char:
                case FieldType.NChar:
                    return typeof(char);
                case FieldType.VarChar:
                case FieldType.NVarChar:
                case FieldType.Text:
                case FieldType.NText:
                    return typeof(string);
                case FieldType.Binary:
                case FieldType.VarBinary:
                case FieldType.Image:
                case FieldType.Timestamp:
                    return typeof(byte[]);
                case FieldType.Real:
                    return typeof(float);
                case FieldType.Float:
                    return typeof(double);
                case FieldType.Decimal:
                case FieldType.Money:
                case FieldType.SmallMoney:
                    return typeof(decimal);
                case FieldType.DateTime:
                case FieldType.SmallDateTime:
                    return typeof(DateTime);
                case FieldType.Bit:
                    return typeof(bool);
                // TinyInt gives the unsigned byte, while SmallInt, Integer and BigInt give the
                // signed short, int and long.
                case FieldType.TinyInt:
                    return typeof(byte);
                case FieldType.SmallInt:
                    return typeof(short);
                case FieldType.Integer:
                    return typeof(int);
                case FieldType.BigInt:
                    return typeof(long);
                case FieldType.UniqueIdentifier:
                    return typeof(Guid);
                default:
                    return null;
                }
            }
        }
    }
