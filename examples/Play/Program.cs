using System;

/// <summary>
/// Starts the game on its first scene (or the one named) and plays it from typed commands, one a
/// line, printing what a player would see after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Game game = new Game(args.Length > 0 ? args[0] : "SCN1_MainMenuScene");
        Console.WriteLine(Game.Help);
        Console.WriteLine(game.State());
        string line;
        while (!game.HasQuit && (line = Console.ReadLine()) != null)
            Console.WriteLine(game.Run(line));
    }
}
