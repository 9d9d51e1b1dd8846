/*
 * Keeps services in an in-memory list in insertion order with no null or duplicate checks; GetAll
 * returns that list itself, so callers see later additions.
 */
using MELRONIX.DataPlatforms.Abstractions.Services;

namespace MELRONIX.DataPlatforms.Core;

public class ServiceRepository : IServicesRepository
{
    private readonly List<IService> servicesList = [];

    public void Add(IService service)
    {
        servicesList.Add(service);
    }

    public void AddRange(IEnumerable<IService> services)
    {
        foreach (var item in services) servicesList.Add(item);
    }

    public IReadOnlyList<IService> GetAll()
    {
        return servicesList;
    }
}
