// Stand-in for the Unity player, the host of the scripts: it builds the scene (Scene.cs), runs the
// frames, takes a player's input as typed commands on standard input and prints the screen.
// It also starts the loopback time server the gift panel asks for the date.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        string data = null;
        int seed = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
        }
        if (data == null)
        {
            Console.Error.WriteLine("usage: Player --data DIR [--seed N]");
            return 2;
        }
        // As in Unity, persistentDataPath ends without a separator; the game saves at DIR/Data.txt.
        Engine.DataPath = Path.GetFullPath(data);
        UnityEngine.Random.InitState(seed);
        using var timeServer = new TimeServer();
        Engine.LoadScene(() => Scene.Build(timeServer.Url));

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "") continue;
            Console.WriteLine("> " + line);
            string[] parts = line.Split(' ', 2, StringSplitOptions.TrimEntries);
            string arg = parts.Length > 1 ? parts[1] : "";
            try
            {
                switch (parts[0])
                {
                    case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60)); break;
                    case "tap": Tap(arg); break;
                    case "key": Input.PressKey(Enum.Parse<KeyCode>(arg, true)); Frames(1); break;
                    case "swipe": Swipe(arg); break;
                    case "show": Show(); break;
                    case "quit": return 0;
                    default: Console.WriteLine("commands: wait S, tap NAME[#N], key NAME, swipe left|right, show, quit"); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("cannot do: " + line);
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("the game quit");
        return 0;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step();
    }

    static void Tap(string arg)
    {
        string[] parts = arg.Split('#');
        string name = parts[0];
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // Buttons are found by their path among the shown objects and their onClick runs directly,
        // so a button drawn under another graphic still gets the tap. In Unity, a tap goes through
        // the event system's raycast and the topmost raycast target takes it.
        List<Button> matches = Shown<Button>().Where(b => PathOf(b.transform) == name || PathOf(b.transform).EndsWith("/" + name)).ToList();
        if (index < 1 || index > matches.Count)
        {
            Console.WriteLine("tap: no button " + arg + " on the screen");
            return;
        }
        Button button = matches[index - 1];
        if (!button.interactable)
        {
            Console.WriteLine("tap: " + arg + " is disabled");
            return;
        }
        try { button.onClick.Invoke(); }
        catch (Exception e)
        {
            // As in Unity, a click handler's exception is logged and the game goes on.
            e = e is System.Reflection.TargetInvocationException t ? t.InnerException : e;
            Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
        }
        Frames(1);
    }

    static void Swipe(string direction)
    {
        if (direction != "left" && direction != "right") throw new ArgumentException(direction);
        var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var end = start + new Vector2(direction == "left" ? -300 : 300, 0);
        foreach (var touch in new[] { (TouchPhase.Began, start), (TouchPhase.Moved, end), (TouchPhase.Ended, end) })
        {
            Input.SetTouches(new Touch { phase = touch.Item1, position = touch.Item2 });
            Frames(1);
        }
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static IEnumerable<Transform> Hierarchy() =>
        Engine.SceneObjects().Where(g => g.transform.parent == null).SelectMany(g => Walk(g.transform));

    static IEnumerable<Transform> Walk(Transform t) =>
        t.gameObject.activeInHierarchy ? new[] { t }.Concat(t.Cast<Transform>().SelectMany(Walk)) : Enumerable.Empty<Transform>();

    /// <summary>What a person sees: active, not scaled to nothing, and a UI element on the screen.</summary>
    static bool Seen(Transform t)
    {
        for (Transform p = t; p != null; p = p.parent)
            if (p.localScale.x == 0 || p.localScale.y == 0) return false;
        Vector3 pos = t.position;
        return t is not RectTransform || (pos.x >= 0 && pos.x <= Screen.width && pos.y >= 0 && pos.y <= Screen.height);
    }

    static IEnumerable<T> Shown<T>() => Hierarchy().Where(Seen).Select(t => t.GetComponent<T>()).Where(c => c != null);

    static string Playing(Animation anim) =>
        anim.Cast<AnimationState>().FirstOrDefault(s => anim.IsPlaying(s.name))?.name ?? "-";

    static string NameOf(Color c) =>
        new[] { ("white", Color.white), ("green", Color.green), ("red", Color.red), ("yellow", Color.yellow) }
            .FirstOrDefault(n => n.Item2.ToString() == c.ToString()).Item1 ?? c.ToString();

    static void Show()
    {
        Console.WriteLine("time: " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
        Transform canvas = GameObject.Find("Canvas").transform;
        Console.WriteLine("panels: " + string.Join(", ", canvas.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf && t.GetComponent<BasePanel>() != null && Seen(t)).Select(t => t.name)));
        Console.WriteLine($"money: {GameData.m_money}  high score: {GameData.m_highScore}  phones: {PlayerManager.ju_MobileCurrency}  " +
            $"distance: {PlayerManager.instance.GetDistance()}  first open: {GameData.m_firstOpen}  gameover: {GameManager.gameover}  god mode: {GameManager.isGodMode}");
        GameObject player = PlayerManager.instance.m_player;
        if (player != null)
            Console.WriteLine($"player: {player.name.Replace("(Clone)", "")} x={F(player.transform.position.x)} anim={Playing(player.GetComponent<Animation>())} " +
                $"speed effects={(player.GetComponentInChildren<ParticleSystem>().isPlaying ? "on" : "off")}");
        foreach (Obstacle o in ObstacleManager.instance.GetComponentsInChildren<Obstacle>())
        {
            Animation anim = o.GetComponent<Animation>();
            Console.WriteLine($"obstacle: {o.type} x={F(o.transform.position.x)} z={F(o.transform.position.z)} anim={(anim == null ? "-" : Playing(anim))}");
        }
        foreach (AudioSource a in Hierarchy().Select(t => t.GetComponent<AudioSource>()).Where(a => a != null))
            Console.WriteLine($"sound: {a.name} enabled={a.enabled} clip={(a.clip == null ? "-" : a.clip.name)} playing={a.isPlaying}");
        foreach (Text t in Shown<Text>()) Console.WriteLine($"text: {PathOf(t.transform)}: {t.text}");
        foreach (Button b in Shown<Button>()) Console.WriteLine($"button: {PathOf(b.transform)}{(b.interactable ? "" : " (disabled)")}");
        foreach (Image i in Shown<Image>().Where(i => i.sprite != null)) Console.WriteLine($"image: {PathOf(i.transform)}: {i.sprite.name}{(i.fillAmount < 1 ? " fill=" + F(i.fillAmount) : "")}");
        foreach (var (text, color) in Engine.GuiLabels) Console.WriteLine($"gui: {text} ({NameOf(color)})");
        Console.WriteLine();
    }

    static string F(float f) => f.ToString("F2", CultureInfo.InvariantCulture);

    /// <summary>A loopback HTTP responder that answers every request with the current Date header.</summary>
    sealed class TimeServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public string Url { get; }

        public TimeServer()
        {
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    using TcpClient client = listener.AcceptTcpClient();
                    NetworkStream stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + DateTime.UtcNow.ToString("R") +
                        "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is IOException) { }
        }

        public void Dispose() => listener.Stop();
    }
}
