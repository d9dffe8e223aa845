// The host's part: builds the scene and plays it on typed lines.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.SceneManagement.SceneManager;

public static class Program
{
    public static Player player;

    /// <summary>
    /// Builds the "Game" scene, which LoadScene calls after it has emptied SceneManager.objects: a
    /// moth template, the player with its texts and panels, and two obstacles.
    /// </summary>
    static void BuildScene()
    {
        GameObject mothPrefab = new() { tag = "Moth" };
        // The constructor has just added the template to the scene list, and removing it keeps
        // Physics.Simulate from running or moving it and keeps it out of the "moths left" count.
        // Copies made by Instantiate are still added, because each copy is built with a new
        // GameObject.
        objects.Remove(mothPrefab);
        // Instantiate points any field that referred to one of the template's components at the
        // copy's matching component, so each cloned Moth gets its own Rigidbody.
        mothPrefab.AddComponent<Moth>().rigidBody = mothPrefab.AddComponent<Rigidbody>();
        mothPrefab.AddComponent<Collider>();

        player = new GameObject().AddComponent<Player>();
        player.transform.position = new(0, 0.5f, 0);
        player.rigidBody = player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<Collider>();
        player.mothPrefab = mothPrefab;
        player.scoreText = new GameObject().AddComponent<Text>();
        player.timeText = new GameObject().AddComponent<Text>();
        player.finalScoreText = new GameObject().AddComponent<Text>();
        player.instructionsPanel = new GameObject();
        player.endPanel = new GameObject();

        // The boxes are 4 wide in x and z, so the obstacles cover x from -10 to -6 and from 6 to
        // 10, with z from -2 to 2.
        foreach (float x in new[] { -8f, 8f })
        {
            Obstacle obstacle = new GameObject().AddComponent<Obstacle>();
            obstacle.transform.position = new(x, 0.5f, 0);
            obstacle.boxCollider = obstacle.gameObject.AddComponent<BoxCollider>();
            obstacle.boxCollider.size = new(4, 1, 4);
            obstacle.meshRenderer = obstacle.gameObject.AddComponent<MeshRenderer>();
        }
    }

    /// <summary>
    /// Open runs one physics step, which calls Start and FixedUpdate once before the first line is
    /// played.
    /// </summary>
    public static void Open()
    {
        builders["Game"] = BuildScene;
        LoadScene("Game");
        Physics.Simulate();
    }

    // A button press takes one step, as its frame would.
    public static string Play(string line)
    {
        string[] words = line.Split(' ');
        int steps = 1;
        if (line == "start" && player.instructionsPanel.activeSelf)
        {
            player.StartGame();
        }
        else if (line == "again" && player.endPanel.activeSelf)
        {
            player.PlayAgain();
        }
        else if (line == "exit" && player.endPanel.activeSelf)
        {
            player.ExitGame();
        }
        else if (int.TryParse(words.Last(), out steps))
        {
            // Every word but the count names a key, and Enum.Parse throws on an unknown name. For
            // example, "D UpArrow 50" holds D and UpArrow for 50 steps, which is one second at
            // 0.02 s a step.
            Input.held.UnionWith(words.SkipLast(1).Select(Enum.Parse<KeyCode>));
        }
        for (int i = 0; i < steps; i++)
        {
            Physics.Simulate();
        }
        // Keys are held only for the line that named them.
        Input.held.Clear();

        Vector3 position = player.transform.position;
        // Hidden parts become "" and are dropped. The last part is always there and counts only
        // live objects tagged Moth.
        return string.Join(" | ", new[]
        {
            player.instructionsPanel.activeSelf ? "[Start]" : "",
            player.endPanel.activeSelf ? "[Play again] [Exit] " + player.finalScoreText.text : "",
            player.scoreText.gameObject.activeSelf ? player.scoreText.text : "",
            player.timeText.gameObject.activeSelf ? player.timeText.text : "",
            $"player x {position.x:0.00} z {position.z:0.00}, moths left {objects.Count(o => o.tag == "Moth")}"
        }.Where(shown => shown != ""));
    }

    public static void Main()
    {
        Open();
        string line;
        // Reading stops at the end of input or once Application.Quit has set quitting, so any
        // lines left after that are never read.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line));
        }
    }
}
