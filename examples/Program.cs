using MELRONIX.DataPlatforms.Examples;

// The first argument picks the library's example; the rest are handed to it.
switch (args.FirstOrDefault())
{
    case "routing-configuration":
        RoutingConfigurationExample.Run(args[1..]);
        return 0;
    case "star-processor":
        return StarProcessorExample.Run(args[1..]);
    default:
        Console.Error.WriteLine("usage: <example> [arguments]; examples: routing-configuration [config folder], star-processor <folder> [output folder]");
        return 1;
}
