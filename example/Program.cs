// The host's part (Unity's editor and player): builds the scenes, runs frames from lines "N key ...".
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Load(args[0]);
        // Stops at end of input or once Application.quit is set. The check is repeated between
        // frames, so a quit partway through a batch skips the frames left in it.
        for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // For "16 up" this runs 16 frames with up held on each one. All the listed keys are
            // held together.
            for (int i = int.Parse(words[0]); i > 0 && !Application.quit; i--) Application.Frame(words[1..]);
            // GUI.screen is cleared at the start of each frame, so this prints only the last
            // frame's labels and rays.
            GUI.screen.ForEach(Console.WriteLine);
        }
    }

    // Sets the scenes of the build and opens scene 0.
    public static void Load(string map)
    {
        // Scenes 1 and 2 carry the defeatScreen strings built in Player, and each one names the
        // other player as the victor.
        Application.levels = [("Arena", () => Arena(map)), ("Player 1 lost", () => Dead("player 2")), ("Player 2 lost", () => Dead("player 1"))];
        Application.Open(0);
    }

    static void Arena(string map)
    {
        new GameObject("Instructions").AddComponent<Instructions>();
        var maker = new GameObject("Map").AddComponent<MakeMap>();
        maker.map = new Texture2D();
        maker.map.LoadImage(File.ReadAllBytes(map));
        maker.blockerColor = new(0, 0, 0);
        maker.solidBlockerColor = new(1, 0, 0);
        // Prefabs (inScene false) on layer 8, sized to one 10-unit cell.
        maker.blocker = Body("Blocker", 8, 10, false);
        maker.solidBlocker = Body("Solid Blocker", 8, 10, false);
        maker.blockSize = new(10, 10);
        maker.bangMake = true;
        // Layer 0 lies outside movementMask.
        var shot = Body("Projectile", 0, 2, false);
        shot.AddComponent<Projectile>().speed = 1;
        Player(1, new(10, 0, 10), 0, shot);
        Player(2, new(40, 0, 40), 180, shot);
    }

    static GameObject Body(string name, int layer, float size, bool inScene)
    {
        var body = new GameObject(name, inScene) { layer = layer };
        body.AddComponent<Collider>().size = size;
        return body;
    }

    // Player 1 is on layer 9 and player 2 on layer 10, each the other's enemy.
    static void Player(int number, Vector3 position, float facing, GameObject shot)
    {
        var body = Body("Player " + number, 8 + number, 8, true);
        body.transform = new() { position = position, rotation = new(facing) };
        var player = body.AddComponent<GridMovement>();
        player.playerString = "P" + number;
        player.enemyLayer = 11 - number;
        player.projectile = shot;
        player.moveTime = 0.25f;
        // Bits 8, 9 and 10 sum to 1792, which covers the blockers and both players.
        player.movementMask = new(1 << 8 | 1 << 9 | 1 << 10);
        player.defeatScreen = body.name + " lost";
    }

    static void Dead(string victor) => new GameObject("Dead").AddComponent<Dead>().victor = victor;
}
