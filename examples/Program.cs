using MELRONIX.DataPlatforms.Examples;

// The first argument picks the library's example; the rest go to it.
switch (args.FirstOrDefault())
{
    case "routing-configuration":
        RoutingConfigurationExample.Run(args.Skip(1).ToArray());
        break;
    default:
        Console.WriteLine("usage: <example> [arguments]; examples: routing-configuration [config folder]");
        break;
}
