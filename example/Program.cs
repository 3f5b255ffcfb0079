/*
 * Drives a Scene from standard input line by line until the input ends. OffMusic goes straight to
 * the music box. For wait and for each EVENT_TYPE name, Param first turns the second word into a
 * typed value; an unknown name or a param that will not parse only prints an error. A wait runs
 * frames, then Report reads the scene and empties its posted list, so each printed line lists just
 * the events heard since the previous wait.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using ZennoVia.EnumList;

// Reads typed lines to the end of input: "EVENT_TYPE [param]" posts that event as the game's touch
// input and buttons would, "OffMusic" presses the music box's fade, "wait SECONDS" runs frames of
// 1/60 s and prints one line of what the scene shows.
var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting with RemoveEmptyEntries ignores repeated spaces, and a blank or all-space line
    // yields no words.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    if (words[0] == "OffMusic")
    {
        scene.musicBox.OffMusic();
        continue;
    }
    // Names are matched exactly against the enum's names; Enum.Parse alone would also accept a
    // number such as 3.
    if (words[0] != "wait" && !Enum.GetNames<EVENT_TYPE>().Contains(words[0]))
    {
        Console.Error.WriteLine($"no such event: {line}");
        continue;
    }
    object param;
    try
    {
        // ElementAtOrDefault gives null when no second word follows; words after the second are
        // ignored.
        param = Param(words[0], words.ElementAtOrDefault(1));
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException)
    {
        Console.Error.WriteLine($"param does not parse: {line}");
        continue;
    }
    if (words[0] == "wait")
    {
        scene.Run((float)param);
        Console.WriteLine(Report(scene));
    }
    else
    {
        scene.Post(Enum.Parse<EVENT_TYPE>(words[0]), param);
    }
}

// Turns the second word into the param an event carries, with invariant culture so a decimal point
// works in every locale; for example PLAYER_MOVE 1,-0.5 becomes a Vector3 of (1, -0.5, 0). Names
// without a case get null, whatever follows them.
static object Param(string name, string text)
{
    switch (name)
    {
        case "wait":
            return float.Parse(text, CultureInfo.InvariantCulture);
        case nameof(EVENT_TYPE.PLAYER_MOVE):
            var xy = text.Split(',');
            // Anything but exactly two comma parts, such as 1,2,3, is a FormatException.
            return xy.Length == 2 ? new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)) : throw new FormatException();
        case nameof(EVENT_TYPE.SWITCH_LIGHT):
        case nameof(EVENT_TYPE.CHANGE_RARE_BACK):
        case nameof(EVENT_TYPE.APPEAR_CLOWN_SUB):
            return bool.Parse(text);
        case nameof(EVENT_TYPE.CHANGE_FOOT):
            return Enum.GetNames<FootType>().Contains(text) ? Enum.Parse<FootType>(text) : throw new FormatException();
        case nameof(EVENT_TYPE.GAME_OVER):
            return Enum.GetNames<EnemyType>().Contains(text) ? Enum.Parse<EnemyType>(text) : throw new FormatException();
        default:
            return null;
    }
}

static string Report(Scene scene)
{
    var player = scene.player;
    var sprite = player.transform.GetChild(0).GetComponent<SpriteRenderer>();
    var foot = Scene.Field<AudioSource>(player, "footSound");
    // Finds which sound manager field holds the very AudioSource that the player's footSound
    // refers to, comparing references.
    var footName = typeof(M_SoundManager).GetFields().First(f => f.GetValue(scene.sound) == foot).Name;
    var newest = Scene.Field<GameObject>(player, "createFootObject")?.GetComponent<SpriteRenderer>();
    var scenery = scene.scenery.GetComponent<SpriteRenderer>();
    var text = string.Format(CultureInfo.InvariantCulture,
        "t={0:F2} player={1} pose={2}{3} isMove={4} foot={5}{6} prints={7} newest={8} music={9:F2} enemy={10} object={11}{12} damage={13} events=[{14}]",
        Time.time, player.transform.position, Array.IndexOf(player.directionList, sprite.sprite), player.transform.localScale.x < 0 ? "-" : "+",
        player.anim.GetBool("isMove"), footName, foot.mute ? "(muted)" : "", scene.footPool.objects.Count(o => o.activeSelf),
        newest == null ? "none" : string.Format(CultureInfo.InvariantCulture, "rgba({0:0.##},{1:0.##},{2:0.##},{3:F2})@{4}", newest.color.r, newest.color.g, newest.color.b, newest.color.a, newest.sortingOrder),
        scene.musicBox.musicBox.volume, scene.enemy.transform.position, scenery.sortingOrder, scenery.enabled ? "" : "(hidden)",
        player.damagePanel.activeSelf ? "on" : "off", string.Join("; ", scene.posted));
    scene.posted.Clear();
    return text;
}
