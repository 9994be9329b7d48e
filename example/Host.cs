using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Game.Entity;
using UnityEngine;

/// <summary>
/// Unity's part: the paths, the screen and the settings, the registered scenes, the frame loop and
/// the player's input.
/// </summary>
public static class Host
{
    public static void Setup(string data, string screen, IEnumerable<string> config)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        data = Path.GetFullPath(data);
        Application.dataPath = Path.Combine(data, "Assets");
        Application.persistentDataPath = Path.Combine(data, "Documents");
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Directory.CreateDirectory(Application.dataPath);
        string[] size = screen.Split('x', '@');
        Screen.width = int.Parse(size[0]);
        Screen.height = int.Parse(size[1]);
        Screen.dpi = float.Parse(size[2]);
        SqliteDatabase db = new SqliteDatabase();
        db.Open(DBManager.DatabasePath);
        try
        {
            foreach (string setting in config)
            {
                int at = setting.IndexOf('=');
                db.ExecuteNonQuery("insert or replace into Config(Key, Value) values(@p0, @p1)",
                    setting.Substring(0, at), setting.Substring(at + 1));
            }
        }
        finally
        {
            db.Close();
        }
        Scenes.Register();
    }

    public static void Start(string scene)
    {
        Player.Load(scene);
    }

    /// <summary>Plays the inputs in order; see the README for each.</summary>
    public static void Play(params string[] input)
    {
        for (int i = 0; i < input.Length; i++)
        {
            switch (input[i])
            {
                case "wait":
                    Player.Run(float.Parse(input[++i]));
                    break;
                case "click":
                    Find(input[++i]).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                    Player.Frame();
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), input[++i]));
                    Player.Frame();
                    break;
                case "swipe":
                    float[] p = input.Skip(i + 1).Take(4).Select(float.Parse).ToArray();
                    i += 4;
                    for (int step = 0; step <= 10; step++)
                    {
                        FingerGestures.Move(0, new Vector2(p[0] + (p[2] - p[0]) * step / 10, p[1] + (p[3] - p[1]) * step / 10));
                        Player.Frame();
                    }
                    break;
                case "type":
                    Find(input[++i]).GetComponent<UIInput>().text = input[++i];
                    break;
                case "pick":
                    if (input[++i] == "cancel")
                    {
                        Device.Album.Cancel();
                    }
                    else
                    {
                        Device.Album.Pick(Path.GetFullPath(input[i]));
                    }
                    Player.Frame();
                    break;
                case "pause":
                case "resume":
                    Player.Pause(input[i] == "pause");
                    Player.Frame();
                    break;
                case "speed":
                    Find("FattyGirl").GetComponent<SpeedLevel>().AddSpeedLv(int.Parse(input[++i]));
                    break;
                case "screen":
                    Console.Write(Show());
                    break;
                case "gizmos":
                    Player.DrawGizmos();
                    break;
                default:
                    throw new ArgumentException("unknown input: " + input[i]);
            }
        }
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return go;
    }

    /// <summary>Every active label, sprite and fill, and where the tagged objects stand.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        Camera camera = Camera.main;
        foreach (GameObject go in Player.Objects.Where(o => o.active))
        {
            string path = PathOf(go.transform);
            foreach (UILabel label in go.GetComponents<UILabel>())
            {
                text.AppendLine(string.Format("label {0} \"{1}\"", path, label.text));
            }
            foreach (UISprite sprite in go.GetComponents<UISprite>())
            {
                UIFilledSprite fill = sprite as UIFilledSprite;
                text.AppendLine(string.Format(fill != null ? "fill {0} {2:F2}{3}" : "sprite {0} {1}{3}", path, sprite.spriteName,
                    fill != null ? fill.fillAmount : 0, sprite.enabled ? "" : " (hidden)"));
            }
            if (go.tag != "Untagged")
            {
                Vector3 at = go.transform.position;
                string onScreen = string.Empty;
                if (camera != null && go.GetComponent<Camera>() == null)
                {
                    float pixels = UnityEngine.Screen.height / (camera.orthographicSize * 2);
                    Vector3 from = camera.transform.position;
                    onScreen = string.Format(" screen ({0:F0}, {1:F0})", (at.x - from.x) * pixels + UnityEngine.Screen.width / 2f,
                        (at.y - from.y) * pixels + UnityEngine.Screen.height / 2f);
                }
                text.AppendLine(string.Format("tag {0} {1} at {2}{3}", go.tag, path, at, onScreen));
            }
        }
        return text.ToString();
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
