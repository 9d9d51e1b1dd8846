/*
 * Carries the result of a service lookup as a found flag plus the service; the parameterless form
 * means not found, with a null service.
 */
using MELRONIX.DataPlatforms.Abstractions.Services;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Core.Dto
{
    [ExcludeFromCodeCoverage]
    internal class FetchedServiceInfo(bool found, IService service)
    {
        public bool Found = found;
        public IService Service = service;

        public FetchedServiceInfo() : this(false, null) { }
    }
}
