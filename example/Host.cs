// The start: does the engine's part of starting the game. It builds each scene's objects with their
// scripts wired, runs the frames and hands on the commands read from standard input, one a line:
// scene NAME, click OBJECT METHOD, set TYPE.FIELD VALUE, touch OBJECT TAG, wait SECONDS.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Entry point for the console run; the tests skip Main and call command directly.
/// </summary>
public static class Host {

    /// <summary>
    /// A static constructor runs before the first use of Main or command, so Engine.build is set
    /// before any scene load asks for it.
    /// </summary>
    static Host() {
        Engine.build = build;
    }

    public static void Main() {
        // Loads main before reading input, so the first commands act on its objects.
        command("scene main");
        for (string line; (line = Console.ReadLine()) != null;) {
            try {
                // A bad line, such as an unknown object or a missing word, throws; the message is
                // printed as "? line: message" and reading goes on.
                command(line);
            } catch (Exception e) {
                Console.WriteLine("? " + line + ": " + e.Message);
            }
        }
    }

    public static void command(string line) {
        // Words are split on single spaces, so no value can hold a space; an unknown first word
        // does nothing.
        string[] words = line.Split(' ');
        switch (words[0]) {
            case "scene":
                SceneManager.LoadScene(words[1]);
                break;
            case "click":
                GameObject target = Engine.find(words[1]);
                // Takes the first script whose type has a public method of that name and calls it
                // with no arguments; First throws when no script has one.
                MonoBehaviour script = target.GetComponents<MonoBehaviour>().First(s => s.GetType().GetMethod(words[2]) != null);
                script.GetType().GetMethod(words[2]).Invoke(script, null);
                break;
            case "set":
                int dot = words[1].LastIndexOf('.');
                // Text before the last dot names the type, text after it the field, e.g.
                // buttonnum.buttonct; the type is found by simple name in the game's assembly or
                // the engine's.
                Type type = new[] { typeof(gacha), typeof(GameObject) }.SelectMany(t => t.Assembly.GetTypes()).First(t => t.Name == words[1].Substring(0, dot));
                var field = type.GetField(words[1].Substring(dot + 1));
                // SetValue with null needs a static field; enums parse by member name, other
                // values convert with the invariant culture, so "set walk_player_script2.playerhp
                // 20" stores the int 20.
                field.SetValue(null, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, words[2]) : Convert.ChangeType(words[2], field.FieldType, CultureInfo.InvariantCulture));
                break;
            case "touch":
                Engine.touch(Engine.find(words[1]), words[2]);
                break;
            case "wait":
                Engine.wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                // After the wait, lists each object that has a SpriteRenderer by name, position
                // and sprite name.
                foreach (GameObject obj in Engine.objects.Where(o => o.GetComponent<SpriteRenderer>() != null))
                    Console.WriteLine(obj.name + " " + obj.transform.position + " " + obj.GetComponent<SpriteRenderer>().sprite?.name);
                break;
        }
    }

    // builds the objects of the scene, as the engine loads them from the scene file
    public static void build(string scene) {
        // Only these five names build anything; any other name leaves the scene empty once load
        // has cleared it.
        switch (scene) {
            case "main":
                GameObject player = player_with<walk_player_script>().gameObject;

                // The sister starts at x -4 and is given the player to follow and her four
                // sprites.
                imouto_walkanim imouto = walker("imouto").AddComponent<imouto_walkanim>();
                imouto.transform.position = new Vector3(-4, 0, 0);
                imouto.Player = player;
                imouto.StandLeft = new Sprite("StandLeft");
                imouto.StandRight = new Sprite("StandRight");
                imouto.WalkLeft = new Sprite("WalkLeft");
                imouto.WalkRight = new Sprite("WalkRight");

                wabiishi news = new GameObject("news").AddComponent<wabiishi>();
                // Panels start hidden, and the Text a script writes to sits on the panel's own
                // object.
                news.oshirasepanel = hidden("oshirase");
                news.messagetxt = news.oshirasepanel.AddComponent<Text>();
                news.mesall = "";

                unityads_back1 ad = new GameObject("ad").AddComponent<unityads_back1>();
                ad.loading = hidden("loading");
                ad.progless = ad.loading.AddComponent<Text>();

                GameObject myid = new GameObject("myid");
                myid.AddComponent<getmyid>().id = myid.AddComponent<Text>();
                GameObject coinid = new GameObject("mchicoin");
                coinid.AddComponent<mchicoin>().id = coinid.AddComponent<Text>();
                new GameObject("web").AddComponent<load_tst>();
                break;
            case "enemy_stage":
                player_with<walk_player_script2>().gameObject.AddComponent<hp_mins>();
                GameObject bar = new GameObject("hpbar");
                bar.AddComponent<hpbar>().hpgage = bar.AddComponent<Slider>();
                break;
            case "gacha":
                gacha g = new GameObject("gacha").AddComponent<gacha>();
                g.Error = hidden("Error");
                g.Errorlabel = g.Error.AddComponent<Text>();
                g.itemname = new GameObject("itemname").AddComponent<Text>();
                g.coinlabel = new GameObject("coinlabel").AddComponent<Text>();
                g.rank = new GameObject("rank").AddComponent<Text>();
                g.gacya = new GameObject("gacya");
                g.re = hidden("re");
                g.error_gacya = hidden("error_gacya");
                g.no_coin = hidden("no_coin");
                g.oji = new GameObject("oji");
                g.oji_other = new GameObject("oji_other");
                g.setumei = hidden("setumei");
                g.setumei.AddComponent<RawImage>();
                g.setumei.AddComponent<ImageDownloder>();
                g.gold_egg = hidden("gold_egg");
                g.silver_egg = hidden("silver_egg");
                g.oji_effect_img = new GameObject("oji_effect").AddComponent<Image>();
                GameObject title = new GameObject("gachaname");
                title.AddComponent<gachaname_text>().gacya_label = title.AddComponent<Text>();
                break;
            case "end":
            case "Gameover":
                new GameObject("ad").AddComponent<unityads_back>();
                break;
        }
    }

    // the player, walking with the sprites Stand and Right
    static T player_with<T>() where T : MonoBehaviour, new() {
        // Both walk scripts get the same object: a SpriteRenderer and the tag Player, which touch
        // tests match on.
        GameObject obj = walker("player");
        obj.tag = "Player";
        T walk = obj.AddComponent<T>();
        // Set by reflection because T is generic; a T without public fields Stand and Right makes
        // GetField return null and SetValue throw.
        typeof(T).GetField("Stand").SetValue(walk, new Sprite("Stand"));
        typeof(T).GetField("Right").SetValue(walk, new Sprite("Right"));
        return walk;
    }

    static GameObject walker(string name) {
        GameObject obj = new GameObject(name);
        // The SpriteRenderer is what makes the wait command list this object.
        obj.AddComponent<SpriteRenderer>();
        return obj;
    }

    static GameObject hidden(string name) {
        GameObject obj = new GameObject(name);
        // During build the engine records this state without printing it.
        obj.SetActive(false);
        return obj;
    }
}
