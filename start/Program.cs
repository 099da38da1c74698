using System;
using StandIn;

/// <summary>
/// Does the engine player's part for the built game: builds the bootstrap scene, registers the
/// scenes with the catalog and runs the frame loop on the input lines read from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Layouts.Boot();
        new Script(Host.Out).Run(Console.In);
        return 0;
    }
}
