namespace MELRONIX.DataPlatforms.Abstractions.Services;

public interface IServicesRepository
{
    void Add(IService service);

    /// <summary>
    /// A read-only list, so services are added only through Add.
    /// </summary>
    IReadOnlyList<IService> GetAll();
}
