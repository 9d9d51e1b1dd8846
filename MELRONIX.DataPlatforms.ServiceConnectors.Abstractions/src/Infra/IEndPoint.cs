/*
 * Base endpoint contract, a name plus an Initiate step, shared by listener and publish endpoints.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;

public interface IEndPoint
{
    string Name { get; }
    
    void Initiate();
}
