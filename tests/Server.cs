/*
 * Xunit tests that drive the game's gacha and news scenes through `run` commands, then poll with
 * `until` before asserting on which objects are shown and what labels say. Each test sets the coin
 * balance and loads a scene. It then points `HttpClient.DefaultProxy` at either a `Route`, which
 * records request paths, or a `WebProxy` on a closed port, which makes requests fail. Reflection
 * reaches private state: the gacha component's `token` field and the `PlayerPrefs` dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Server : Game {

    /// <summary>
    /// The cast means a texture that is not a `Texture2D` throws; the first four data bytes must
    /// match the PNG signature.
    /// </summary>
    static void is_png(Texture texture) {
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, ((Texture2D)texture).bytes.Take(4));
    }

    /// <summary>
    /// Waiting for the coin label's text stops later reads from racing the scene load.
    /// </summary>
    static void gacha_scene() {
        run("scene gacha");
        until(() => find<Text>("coinlabel").text != null);
    }

    [Fact]
    public void gacha_shows_the_coins_on_the_server() {
        coins(9);
        gacha_scene();
        Assert.Equal("所持:9チコイン", find<Text>("coinlabel").text);
    }

    [Fact]
    public void gacha_draw_shows_the_item_and_costs_3_coins() {
        coins(3);
        gacha_scene();
        // The test later waits for `/save.php` to be requested twice and expects `/savegacya.php`
        // exactly once.
        Route route = new Route { busy = "/save.php" };
        HttpClient.DefaultProxy = route;
        run("click gacha call_oji_func", "wait 1.5");
        Assert.True(shown("oji_other"));
        until(() => shown("setumei"));
        string rank = find<Text>("rank").text;
        // Together these two asserts require exactly one egg: gold when the rank is `ランクs`, silver
        // otherwise.
        Assert.Equal(rank == "ランクs", shown("gold_egg"));
        Assert.Equal(rank != "ランクs", shown("silver_egg"));
        Assert.NotEmpty(find<Text>("itemname").text);
        Assert.StartsWith("http://coin.game.example/img/", ImageDownloder.url);
        Assert.False(shown("gacya") || shown("oji") || shown("oji_other"));
        until(() => route.paths.Count(path => path == "/save.php") == 2);
        run("wait 0.2", "click gacha close");
        // Three starting coins minus the three a draw costs leaves 0.
        until(() => find<Text>("coinlabel").text == "所持:0チコイン");
        Assert.Equal("所持:0チコイン", find<Text>("coinlabel").text);
        Assert.Single(route.paths, "/savegacya.php");
        Assert.True(shown("gacya") && shown("oji") && shown("oji_other"));
        Assert.False(shown("setumei") || shown("gold_egg") || shown("silver_egg"));
    }

    [Fact]
    public void gacha_refuses_a_draw_without_coins_auth_or_answer() {
        coins(2);
        gacha_scene();
        // Two coins is below the draw cost, and the panel swap is asserted right after the click
        // without polling.
        run("click gacha Serverpost");
        Assert.True(shown("no_coin"));
        Assert.False(shown("gacya"));
        run("click gacha close_nocoin");
        Assert.False(shown("no_coin"));
        Assert.True(shown("gacya"));

        coins(10);
        gacha_scene();
        // Writes a wrong value into the private `token` field so the server's authentication check
        // fails.
        typeof(gacha).GetField("token", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(find<gacha>("gacha"), "wrong");
        run("click gacha Serverpost");
        until(() => shown("Error"));
        Assert.Equal("サーバー認証に失敗しました", find<Text>("Error").text);
        Assert.False(shown("gacya"));

        gacha_scene();
        // A proxy on a closed port makes the request fail; the error panel then shows with null
        // text.
        HttpClient.DefaultProxy = new WebProxy(closed_port());
        run("click gacha Serverpost");
        until(() => shown("Error"));
        Assert.Null(find<Text>("Error").text);
        Assert.False(shown("gacya") || shown("no_coin"));
    }

    [Fact]
    public void drawn_items_image_is_downloaded_and_shown() {
        run("scene gacha");
        ImageDownloder.url = "http://coin.game.example/img/3.png";
        Engine.find("setumei").SetActive(true);
        until(() => find<RawImage>("setumei").texture != null);
        is_png(find<RawImage>("setumei").texture);
    }

    [Fact]
    public void texture_is_downloaded_onto_a_renderer() {
        SpriteRenderer board = new GameObject("board").AddComponent<SpriteRenderer>();
        board.gameObject.AddComponent<loadtexture>().StartCoroutine(loadtexture.set_texture("http://coin.game.example/img/1.png", board));
        until(() => board.material.mainTexture != null);
        is_png(board.material.mainTexture);
    }

    [Fact]
    public void news_gives_the_coins_of_new_messages_once() {
        // Comment lines starting with `#` are dropped; in the last row, field 1 and field 0 form
        // the message heading and field 2 is the coin reward.
        string[] news = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "info.csv")).Where(l => !l.StartsWith("#")).ToArray();
        string[] last = news[^1].Split(',');
        coins(1);
        // Setting `infoid` to count minus one leaves exactly one unseen message; with the failing
        // proxy it must stay unchanged.
        PlayerPrefs.SetString("infoid", (news.Length - 1).ToString());
        run("scene main", "wait 0.001");
        HttpClient.DefaultProxy = new WebProxy(closed_port());
        until(() => find<Text>("oshirase").text != null);
        Assert.Equal((news.Length - 1).ToString(), PlayerPrefs.GetString("infoid"));

        HttpClient.DefaultProxy = new Route();
        run("scene main");
        until(() => find<Text>("oshirase").text != null);
        Assert.True(shown("oshirase"));
        Assert.StartsWith(last[1] + ":" + last[0] + "\n", find<Text>("oshirase").text);
        Assert.EndsWith("\n+" + last[2] + "チコイン", find<Text>("oshirase").text);
        // After the message is shown, `infoid` advances to the full count, and the balance becomes
        // 1 plus the reward.
        until(() => PlayerPrefs.GetString("infoid") == news.Length.ToString());
        Assert.Equal(news.Length.ToString(), PlayerPrefs.GetString("infoid"));
        gacha_scene();
        Assert.Equal("所持:" + (1 + int.Parse(last[2])) + "チコイン", find<Text>("coinlabel").text);

        run("scene main");
        // A third load with `infoid` already current logs `saishin` and shows no message, so the
        // reward is not granted twice.
        until(() => output.ToString().Contains("log: saishin"));
        Assert.Contains("log: saishin", output.ToString());
        Assert.False(shown("oshirase"));

        // Removing `infoid` directly from the private dictionary simulates a fresh install: the id
        // is set to the count, but no message appears.
        var prefs = (Dictionary<string, string>)typeof(PlayerPrefs).GetMethod("all", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        prefs.Remove("infoid");
        run("scene main");
        until(() => PlayerPrefs.GetString("infoid") == news.Length.ToString());
        run("wait 0.3");
        Assert.Null(find<Text>("oshirase").text);
    }
}
