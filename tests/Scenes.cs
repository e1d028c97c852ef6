/*
 * Plays each scene through Host commands, then checks positions, sprites, statics, the current
 * scene and printed lines. Frames follow real time, so ranges are used where the frame count
 * varies and exact values where a single step is expected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class Scenes : Game {

    [Fact]
    public void held_direction_walks_the_player_with_alternating_sprites() {
        run("scene main", "set buttonnum.buttonct 3", "wait 0.5");
        // Held right for 0.5 s, the player must be between x 0.3 and 2.
        Assert.InRange(Engine.find("player").transform.position.x, 0.3f, 2f);
        var sprites = new HashSet<string>();
        for (int i = 0; i < 6; i++) {
            run("wait 0.05");
            sprites.Add(sprite("player"));
        }
        // Across six short waits both sprites appear, so the walk alternates them.
        Assert.Equal(new HashSet<string> { "Stand", "Right" }, sprites);
    }

    [Fact]
    public void walking_stops_at_the_room_walls() {
        run("scene main");
        Transform player = Engine.find("player").transform;
        // Each row is button, start, and where the player must stop, e.g. button 3 (right) from x
        // 8.3 stops at 8.35.
        var walls = new (int button, Vector3 from, float x, float y)[] {
            (3, new Vector3(8.3f, 0, 0), 8.35f, 0), (2, new Vector3(-8.5f, 0, 0), -8.55f, 0),
            (0, new Vector3(0, 3.7f, 0), 0, 3.75f), (1, new Vector3(0, -3.7f, 0), 0, -3.75f) };
        foreach (var wall in walls) {
            player.position = wall.from;
            buttonnum.buttonct = wall.button;
            run("wait 0.2");
            Assert.Equal(wall.x, player.position.x, 3);
            Assert.Equal(wall.y, player.position.y, 3);
        }
    }

    [Fact]
    public void sister_steps_a_tenth_of_the_way_facing_where_she_goes() {
        run("scene main", "wait 0.1");
        // The player is at x 0, so a tenth of the 4 units from -4 gives -3.6.
        Assert.Equal(-3.6f, Engine.find("imouto").transform.position.x, 3);
        Assert.Equal("StandRight", sprite("imouto"));
        Engine.find("player").transform.position = new Vector3(-10, 0, 0);
        run("wait 0.2");
        // With the player at -10, the step from -3.6 is (-10 + 3.6) / 10 = -0.64, giving -4.24.
        Assert.Equal(-4.24f, Engine.find("imouto").transform.position.x, 3);
        Assert.Equal("WalkLeft", sprite("imouto"));
    }

    [Fact]
    public void sister_catching_the_player_ends_the_room() {
        // Odd values first, so the asserts show that touching the player resets them.
        run("scene main", "set buttonnum.buttonct 3", "set To_next_room.NowRoom 2", "touch imouto Player");
        Assert.Equal("end", Engine.scene);
        Assert.Equal(9, buttonnum.buttonct);
        Assert.Equal(1, To_next_room.NowRoom);
    }

    [Fact]
    public void enemy_stage_walk_and_game_over_resets_the_stage() {
        run("scene enemy_stage", "set buttonnum2.buttonct2 0", "wait 0.1");
        Assert.InRange(Engine.find("player").transform.position.y, 0.2f, 3.9f);
        // Set away from their starting values so the asserts below show game over restores them.
        crestage.killenemy = 4;
        attack_to_enemy.bom = mute.mutebool = false;
        enemy_script.pauseb = true;
        run("set walk_player_script2.playerhp 0", "wait 0.05");
        Assert.Equal("Gameover", Engine.scene);
        Assert.Equal(50, walk_player_script2.playerhp);
        Assert.Equal(9, buttonnum2.buttonct2);
        Assert.Equal(0, crestage.killenemy);
        Assert.True(attack_to_enemy.bom && mute.mutebool && !enemy_script.pauseb);
    }

    [Fact]
    public void only_an_enemy_effect_takes_hp() {
        run("scene enemy_stage", "touch player effect_enemy");
        // An effect_enemy touch takes 3 of 50; an enemy touch takes none.
        Assert.Equal(47, walk_player_script2.playerhp);
        run("touch player enemy");
        Assert.Equal(47, walk_player_script2.playerhp);
    }

    [Fact]
    public void hp_bar_follows_hp() {
        run("scene enemy_stage", "wait 0.05");
        // The bar is hp over 50: 50 gives 1, 20 gives 0.4.
        Assert.Equal(1f, find<Slider>("hpbar").value, 3);
        run("set walk_player_script2.playerhp 20", "wait 0.05");
        Assert.Equal(0.4f, find<Slider>("hpbar").value, 3);
    }

    [Fact]
    public void ad_at_the_end_fades_back_to_main() {
        run("scene end", "click ad ShowAd", "wait 0.5");
        // Still end at 0.5 s but main by 1.2 s, so the delay before the load falls between.
        Assert.Equal("end", Engine.scene);
        run("wait 0.7");
        Assert.Equal("main", Engine.scene);
    }

    [Fact]
    public void failed_ad_stays() {
        // A failed ad must keep the scene and log.
        Advertisement.result = ShowResult.Failed;
        run("scene Gameover", "click ad ShowAd", "wait 1.2");
        Assert.Equal("Gameover", Engine.scene);
        Assert.Contains("log: 再生失敗", output.ToString());
    }

    [Fact]
    public void ad_in_main_shows_the_loading_panel_then_the_enemy_stage() {
        run("scene main", "click ad ShowAd");
        Assert.True(shown("loading"));
        run("wait 1.5");
        // 60% is the second loading frame, after 0.3 and 0.6.
        Assert.Contains("loading.text: NowLoading...60%", output.ToString());
        Assert.Contains("loading: hidden", output.ToString());
        Assert.Equal("enemy_stage", Engine.scene);
    }

    [Fact]
    public void web_button_opens_its_page() {
        run("scene main", "click web open_tst");
        Assert.Contains("open: http://game.example/low.html", output.ToString());
    }

    [Fact]
    public void players_id_is_shown_the_same_each_time() {
        run("scene main", "wait 0.05");
        string id = find<Text>("myid").text;
        Assert.Equal(id, find<Text>("mchicoin").text);
        // Reloading main rereads the saved ID, so the text must match; 36 is the length of a GUID
        // as text.
        run("scene main", "wait 0.05");
        Assert.Equal(id, find<Text>("myid").text);
        Assert.Equal(36, id.Length);
    }

    [Fact]
    public void gacha_title_is_shown() {
        run("scene gacha", "wait 0.05");
        Assert.Equal("ガチャ", find<Text>("gachaname").text);
    }
}
