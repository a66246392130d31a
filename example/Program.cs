// The start: builds the scenes, loads Menu and reads one typed line at a time (README lists them).
using System;

public static class Program
{
    public static void Main()
    {
        Commands.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                if (!Commands.Run(line)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
