using System;

/// <summary>The start: loads the game's scene, then takes one command a line until the input ends.</summary>
public static class Program
{
    public static void Main()
    {
        Game game = new Game();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            game.Command(line);
        }
    }
}
