/*
 * Serializes the IBaseConversionInfo family to and from JSON objects tagged with a numeric
 * TypeDiscriminator, so System.Text.Json can round-trip the interface without knowing the concrete
 * type. Write emits the discriminator first, then the fields of the formula, rational, table or
 * text type, and last the shared Name, Units and FormatString. Read requires that same
 * discriminator as the very first property. It then takes the remaining properties in any order
 * into local variables that start at defaults, and at the closing brace builds the type the
 * discriminator chose. The round trip only holds while both methods agree on property names and
 * discriminator numbers.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Converters
{
    public class BaseConversionInfoConverter : JsonConverter<IBaseConversionInfo>
    {
        /// <summary>
        /// These numbers are written as TypeDiscriminator and read back by a cast, so they are part
        /// of the stored JSON. Renumbering them would make Read build a different type, or throw,
        /// for JSON written before the change.
        /// </summary>
        private enum TypeDiscriminator
        {
            FormulaConversionInfo = 1,
            RationalConversionInfo = 2,
            TableConversionInfo = 3,
            TextConversionInfo = 4
        }

        /// <summary>
        /// Returns true for IBaseConversionInfo itself and for every type assignable to it.
        /// </summary>
        public override bool CanConvert(Type typeToConvert)
        {
            return typeof(IBaseConversionInfo).IsAssignableFrom(typeToConvert);
        }

        /// <summary>
        /// Reads one object and expects the reader to be on its StartObject token. Absent
        /// properties keep their defaults: empty strings, zero coefficients, empty lists and
        /// Interpolated false. Example: {"TypeDiscriminator":2,"CoeffB":1.5,"Name":"k"} yields a
        /// RationalConversionInfo named "k" with empty Units and FormatString and coefficients 0,
        /// 1.5, 0, 0, 0, 0.
        /// </summary>
        public override IBaseConversionInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }

            // TypeDiscriminator must be the first property, because the target type has to be
            // known up front. A well-formed object that lists it later is rejected here.
            reader.Read();
            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                throw new JsonException();
            }

            var propertyName = reader.GetString();
            if (propertyName != "TypeDiscriminator")
            {
                throw new JsonException();
            }

            reader.Read();
            if (reader.TokenType != JsonTokenType.Number)
            {
                throw new JsonException();
            }

            // The switch below sets exactly one of these flags, since its default branch throws.
            // That flag decides which constructor runs at the closing brace.
            bool isFormulaConversionInfo = false;
            bool isRationalConversionInfo = false;
            bool isTableConversionInfo = false;
            bool isTextConversionInfo = false;
            // GetInt32 throws if the number is fractional or outside the int range. Any int is
            // cast without a check, so values other than 1 to 4 land in the default branch.
            TypeDiscriminator typeDiscriminator = (TypeDiscriminator)reader.GetInt32();
            switch (typeDiscriminator)
            {
                case TypeDiscriminator.FormulaConversionInfo:
                    isFormulaConversionInfo = true;
                    break;
                case TypeDiscriminator.RationalConversionInfo:
                    isRationalConversionInfo = true;
                    break;
                case TypeDiscriminator.TableConversionInfo:
                    isTableConversionInfo = true;
                    break;
                case TypeDiscriminator.TextConversionInfo:
                    isTextConversionInfo = true;
                    break;
                default:
                    throw new JsonException("Unknown type discriminator for conversion serialization");
            }

            var name = string.Empty;
            var units = string.Empty;
            var formatString = string.Empty;
            var formula = string.Empty;
            var defaultValue = string.Empty;

            var tableRaw = false;
            var tableCalibrationValues = false;
            var rawValues = new List<double>();
            var calibrationValues = new List<double>();

            var textValues = false;
            var textStringValues = new List<string>();

            var interpolated = false;

            var coeffA = 0.0;
            var coeffB = 0.0;
            var coeffC = 0.0;
            var coeffD = 0.0;
            var coeffE = 0.0;
            var coeffF = 0.0;

            // Walks the rest of the object's tokens. If the input ends before the closing brace,
            // control falls through to the final throw.
            while (reader.Read())
            {
                // The first EndObject token ends the read. Properties that do not belong to the
                // chosen type, such as coefficients on a formula, are read but not passed to the
                // constructor.
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    if (isFormulaConversionInfo)
                    {
                        return new FormulaConversionInfo(name, units, formatString, formula);
                    }

                    if (isRationalConversionInfo)
                    {
                        return new RationalConversionInfo(name, units, formatString, coeffA, coeffB, coeffC, coeffD, coeffE, coeffF);
                    }

                    if (isTableConversionInfo)
                    {
                        return new TableConversionInfo(name, units, formatString, rawValues.ToArray(), calibrationValues.ToArray(), interpolated);
                    }

                    if (isTextConversionInfo)
                    {
                        return new TextConversionInfo(name, units, formatString, calibrationValues.ToArray(), textStringValues.ToArray(), defaultValue);
                    }

                    // Not reached in practice, because the switch above always sets one flag.
                    throw new JsonException();
                }

                // Collection parse strategy
                if (reader.TokenType == JsonTokenType.StartArray)
                {
                    while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                    {
                        if (reader.TokenType == JsonTokenType.Number && tableRaw)
                        {
                            rawValues.Add(reader.GetDouble());
                        }

                        if (reader.TokenType == JsonTokenType.Number && tableCalibrationValues)
                        {
                            calibrationValues.Add(reader.GetDouble());
                        }

                        if (reader.TokenType == JsonTokenType.String && textValues)
                        {
                            textStringValues.Add(reader.GetString()!);
                        }
                    }
                }

                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    tableRaw = false;
                    tableCalibrationValues = false;
                    textValues = false;
                    propertyName = reader.GetString();
                    // Moves onto the property's value so the switch can read it. The Get calls
                    // throw if the token kind does not match, for example a string given for
                    // CoeffA.
                    reader.Read();

                    switch (propertyName)
                    {
                        // Names are matched case-sensitively against the names Write emits.
                        case "CoeffA":
                            coeffA = reader.GetDouble();
                            continue;
                        case "CoeffB":
                            coeffB = reader.GetDouble();
                            continue;
                        case "CoeffC":
                            coeffC = reader.GetDouble();
                            continue;
                        case "CoeffD":
                            coeffD = reader.GetDouble();
                            continue;
                        case "CoeffE":
                            coeffE = reader.GetDouble();
                            continue;
                        case "CoeffF":
                            coeffF = reader.GetDouble();
                            continue;
                        case "Formula":
                            formula = reader.GetString()!;
                            continue;
                        case "Name":
                            name = reader.GetString()!;
                            continue;
                        case "Units":
                            units = reader.GetString()!;
                            continue;
                        case "FormatString":
                            formatString = reader.GetString()!;
                            continue;
                        case "Interpolated":
                            interpolated = reader.GetBoolean();
                            continue;
                        case "RawValues":
                            tableRaw = true;
                            continue;
                        case "CalibrationValues":
                            tableCalibrationValues = true;
                            continue;
                        case "DefaultValue":
                            defaultValue = reader.GetString()!;
                            continue;
                        // Values is the array name Write uses for TextConversionInfo. It sets the
                        // same flag as CalibrationValues, and the calibrationValues list is what
                        // Read passes to TextConversionInfo as its numeric values.
                        case "Values":
                            tableCalibrationValues = true;
                            continue;
                        case "StringValues":
                            textValues = true;
                            continue;
                        // A property with an unknown name and a scalar value is ignored without an
                        // error.
                        default:
                            continue;
                    }
                }
            }

            throw new JsonException();
        }

        /// <summary>
        /// Writes TypeDiscriminator first, because Read rejects any other first property. A new
        /// IBaseConversionInfo implementation needs a branch here, an enum value and a case in
        /// Read. Without a branch, the object is written with no discriminator and cannot be read
        /// back.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, IBaseConversionInfo value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            if (value is FormulaConversionInfo formulaConversionInfo)
            {
                writer.WriteNumber("TypeDiscriminator", (int)TypeDiscriminator.FormulaConversionInfo);
                writer.WriteString("Formula", formulaConversionInfo.Formula);
            }
            else if (value is RationalConversionInfo rationalConversionInfo)
            {
                writer.WriteNumber("TypeDiscriminator", (int)TypeDiscriminator.RationalConversionInfo);
                writer.WriteNumber("CoeffA", rationalConversionInfo.CoeffA);
                writer.WriteNumber("CoeffB", rationalConversionInfo.CoeffB);
                writer.WriteNumber("CoeffC", rationalConversionInfo.CoeffC);
                writer.WriteNumber("CoeffD", rationalConversionInfo.CoeffD);
                writer.WriteNumber("CoeffE", rationalConversionInfo.CoeffE);
                writer.WriteNumber("CoeffF", rationalConversionInfo.CoeffF);
            }
            else if (value is TableConversionInfo tableConversionInfo)
            {
                writer.WriteNumber("TypeDiscriminator", (int)TypeDiscriminator.TableConversionInfo);
                // Table data goes out as two arrays, raw values first and calibration values
                // second, followed by the Interpolated flag.
                writer.WriteStartArray("RawValues");
                foreach (var rawValue in tableConversionInfo.RawValues)
                {
                    writer.WriteNumberValue(rawValue);
                }

                writer.WriteEndArray();
                writer.WriteStartArray("CalibrationValues");
                foreach (var calVals in tableConversionInfo.CalibrationValues)
                {
                    writer.WriteNumberValue(calVals);
                }

                writer.WriteEndArray();
                writer.WriteBoolean("Interpolated", tableConversionInfo.Interpolated);
            }
            else if (value is TextConversionInfo textConversionInfo)
            {
                writer.WriteNumber("TypeDiscriminator", (int)TypeDiscriminator.TextConversionInfo);
                writer.WriteStartArray("Values");
                foreach (var doubleValue in textConversionInfo.Values)
                {
                    writer.WriteNumberValue(doubleValue);
                }

                writer.WriteEndArray();
                writer.WriteStartArray("StringValues");
                foreach (var stringValue in textConversionInfo.StringValues)
                {
                    writer.WriteStringValue(stringValue);
                }

                writer.WriteEndArray();
                writer.WriteString("DefaultValue", textConversionInfo.DefaultValue);
            }

            // Every branch writes these shared fields after its own fields. Read accepts them in
            // any position after the discriminator.
            writer.WriteString("Name", value.Name);
            writer.WriteString("Units", value.Units);
            writer.WriteString("FormatString", value.FormatString);
            writer.WriteEndObject();
        }
    }
}
