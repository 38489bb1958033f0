// The console host: it does the engine's part for the scripts in src/. It builds level "Game" in code,
// wired as the scene and its Inspector would wire it, then plays it frame by frame from typed lines
// `FRAMES WORD...`, printing the state after each line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    private const int GroundLayer = 8;
    private const int LadderLayer = 9;
    private const int PlayerLayer = 10;

    /// <summary>
    /// The pause panel of the level as last built.
    /// </summary>
    public static GameObject Panel;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Play(line);
        }
    }

    /// <summary>
    /// Registers the resources and level "Game", then loads it.
    /// </summary>
    public static void Start()
    {
        foreach (string clip in new[] { "Char", "Enemy", "Crash", "Fire", "Throw", "hill" })
        {
            Resources.Add(clip, new AudioClip { name = clip });
        }
        foreach (string bullet in new[] { "Bullet", "Bullet1" })
        {
            GameObject prefab = Make(bullet, 0.0f, 0.0f, 0.3f, 0.3f, true);
            prefab.AddComponent<Bullet>();
            prefab.AddComponent<SpriteRenderer>();
            Resources.Add(bullet, prefab);
        }
        Engine.AddScene("Game", Build);
        Engine.Load("Game");
    }

    /// <summary>
    /// Runs FRAMES frames holding each input WORD (NAME or NAME=VALUE); a key is pressed and a shown menu
    /// button clicked on the first frame only.
    /// </summary>
    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Button[] buttons = Object.FindObjectsOfType<Button>();
        for (int frame = 0; frame < int.Parse(words[0]); frame++)
        {
            Dictionary<string, float> inputs = new Dictionary<string, float>();
            foreach (string[] word in words.Skip(1).Select(w => w.Split('=')))
            {
                Button button = buttons.FirstOrDefault(b => b.gameObject.name == word[0]);
                if (button && frame == 0)
                {
                    button.onClick.Invoke();
                }
                else if (!button && (frame == 0 || !Enum.IsDefined(typeof(KeyCode), word[0])))
                {
                    inputs[word[0]] = word.Length > 1 ? float.Parse(word[1], CultureInfo.InvariantCulture) : 1.0f;
                }
            }
            Input.Set(inputs);
            Engine.Step();
        }
        Print();
    }

    private static void Print()
    {
        Console.WriteLine("frame " + Engine.Frame + " timeScale " + Time.timeScale + " paused " + Panel.activeSelf);
        foreach (MonoBehaviour shown in Object.FindObjectsOfType<MonoBehaviour>()
            .Where(b => b is Unit || b is Heart || b is Bullet || b is CameraController))
        {
            string text = shown.gameObject.name + " " + shown.transform.position;
            PropertyInfo lives = shown.GetType().GetProperty("Lives");
            if (lives != null)
            {
                text += " lives " + lives.GetValue(shown);
            }
            if (shown is Character)
            {
                Transform bar = Object.FindObjectOfType<LivesBar>().transform;
                text += " velocity " + shown.GetComponent<Rigidbody2D>().velocity
                    + " " + (CharState2)shown.GetComponent<Animator>().GetInteger("State2")
                    + " facing " + (shown.GetComponent<SpriteRenderer>().flipX ? "left" : "right")
                    + " hearts " + Enumerable.Range(0, 5).Count(i => bar.GetChild(i).gameObject.activeSelf);
            }
            if (shown is DestroyObject)
            {
                text += " sprite " + string.Join(",", Enumerable.Range(0, 3)
                    .Select(i => shown.transform.GetChild(i).gameObject).Where(s => s.activeSelf).Select(s => s.name));
            }
            Console.WriteLine(text);
        }
    }

    /// <summary>
    /// The level: ground from x = -20 to 14 with its top at y = 0; to the left the ladder, the monster, the
    /// heart and Sister, to the right the box, the Caretaker and past the ground's end the fall.
    /// </summary>
    private static void Build()
    {
        Make("Ground", -3.0f, -0.5f, 34.0f, 1.0f, false).layer = GroundLayer;
        Make("Ladder", -3.0f, 3.0f, 1.0f, 6.0f, true).layer = LadderLayer;

        GameObject player = Make("Player", 0.0f, 0.5f, 1.0f, 1.0f, false);
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        Character character = player.AddComponent<Character>();
        character.groundCheck = Child(player, "GroundCheck", 0.0f, -0.5f);
        character.whatIsGround = 1 << GroundLayer;
        character.whatIsLadder = 1 << LadderLayer;

        GameObject bar = new GameObject("LivesBar");
        bar.AddComponent<LivesBar>();
        for (int i = 1; i <= 5; i++)
        {
            Child(bar, "Heart" + i, i, 0.0f);
        }

        Enemy<Monster>("Monster", -6.0f, 1.0f);
        Make("Heart", -8.0f, 0.5f, 1.0f, 1.0f, true).AddComponent<Heart>();
        Sister sister = Enemy<Sister>("Sister", -13.0f, 1.0f);
        sister.target = player.transform;
        sister.whatIsPlayer = 1 << PlayerLayer;
        sister.rate = 60;

        DestroyObject box = Enemy<DestroyObject>("Box", 4.0f, 1.0f);
        for (int i = 1; i <= 3; i++)
        {
            GameObject sprite = Child(box.gameObject, "sprite" + i, 0.0f, 0.0f).gameObject;
            sprite.AddComponent<SpriteRenderer>();
            sprite.SetActive(i == 1);
            Set(box, "sprite" + i, sprite);
        }

        Caretaker caretaker = Enemy<Caretaker>("Caretaker", 9.0f, 1.6f);
        caretaker.fallCheckRight = Child(caretaker.gameObject, "FallCheckRight", 0.9f, -0.55f);
        caretaker.wallCheckRight = Child(caretaker.gameObject, "WallCheckRight", 0.9f, 0.0f);
        caretaker.fallCheckLeft = Child(caretaker.gameObject, "FallCheckLeft", -0.9f, -0.55f);
        caretaker.wallCheckLeft = Child(caretaker.gameObject, "WallCheckLeft", -0.9f, 0.0f);
        caretaker.target = player.transform;
        caretaker.whatIsGround = 1 << GroundLayer;
        caretaker.whatIsPlayer = 1 << PlayerLayer;

        Make("Fall", 16.0f, 0.0f, 2.0f, 10.0f, true).AddComponent<FallCollider>();

        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0.0f, 0.5f, -10.0f);
        camera.AddComponent<CameraController>();

        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();

        Panel = new GameObject("Panel");
        Pause pause = new GameObject("Pause").AddComponent<Pause>();
        Set(pause, "pauseButton", KeyCode.Escape);
        Set(pause, "panelPause", Panel);
        Set(pause, "player", player);
        ButtonManager manager = Panel.AddComponent<ButtonManager>();
        Child(Panel, "Play", 0.0f, 0.0f).gameObject.AddComponent<Button>().onClick
            .AddListener(() => manager.PlayGame(pause.gameObject));
        Child(Panel, "Exit", 0.0f, -1.0f).gameObject.AddComponent<Button>().onClick.AddListener(manager.ExitGame);
    }

    /// <summary>
    /// A unit standing on the ground, tagged Enemy, with a trigger box of the given width.
    /// </summary>
    private static T Enemy<T>(string name, float x, float width) where T : Monster, new()
    {
        GameObject enemy = Make(name, x, 0.5f, width, 1.0f, true);
        enemy.tag = "Enemy";
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<SpriteRenderer>();
        return enemy.AddComponent<T>();
    }

    private static GameObject Make(string name, float x, float y, float width, float height, bool trigger)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y);
        Collider2D collider = made.AddComponent<Collider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return made;
    }

    private static Transform Child(GameObject parent, string name, float x, float y)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, y);
        return child;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the Inspector does.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
