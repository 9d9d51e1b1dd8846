/*
 * Builds value converters from conversion descriptions and caches them by the description's Id.
 * Create returns the cached converter when that Id was seen before; otherwise it builds one by
 * matching the description's concrete type (rational, text, table or formula) and stores it. An
 * unmatched type throws a BusinessException before anything is cached.
 */
using System;
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Factories
{
    internal sealed class ValueConverterFactory : IValueConverterFactory
    {
        private readonly Dictionary<Guid, BaseValueConverter> cacheConversions = new();

        public BaseValueConverter Create(IBaseConversionInfo option)
        {
            // The cache is keyed only by Id, so a later description with the same Id but different
            // coefficients or formula gets the first converter, and every caller shares that one
            // instance.
            if (cacheConversions.TryGetValue(option.Id, out var converter))
            {
                return converter;
            }

            converter = CreateConvertor(option);
            cacheConversions[option.Id] = converter;

            return converter;
        }

        private static BaseValueConverter CreateConvertor(IBaseConversionInfo option)
        {
            // Each converter receives the description's Name; the formula text reaches
            // FormulaValueConverter only through a new ExpressionAdapter built here.
            BaseValueConverter valueConverter = option switch
            {
                RationalConversionInfo rational => new RationalValueConverter(option.Name, rational.CoeffA, rational.CoeffB,
                    rational.CoeffC, rational.CoeffD, rational.CoeffE, rational.CoeffF),
                TextConversionInfo text => new TextValueConverter(option.Name, text.Values, text.StringValues, text.DefaultValue),
                TableConversionInfo table => new TableValueConverter(option.Name, table.RawValues, table.CalibrationValues, true),
                FormulaConversionInfo formula => new FormulaValueConverter(option.Name,
                    new ExpressionAdapter(formula.Formula)),
                _ => throw new BusinessException($"Unknown conversion type for conversion {option.Name}")
            };

            return valueConverter;
        }
    }
}
