using System;

/// <summary>
/// The start: registers the prefabs and the six scenes, then runs the host on standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Run(Console.In);
    }
}
